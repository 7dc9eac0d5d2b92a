/*
 * Forwards trigger hits on the AI's sensor colliders to AIHandler, picking the action from this
 * object's own name and passing the entering object's transform.
 */
using UnityEngine;

public class AICollision : MonoBehaviour
{
	void OnTriggerEnter2D(Collider2D obj)
	{
		if(!AIHandler.instance.isPlayChariotAnimation && AIHandler.instance.isAIWorking){
			// Switches on the sensor's name, not the collider's; unlisted names are ignored, and
			// both bombs and the fireball share the shield action.
			switch (name)
			{
				case "ChariotRightArrow":
					AIHandler.instance.ChariotRightArrowAction(obj.transform);
					break;
				case "ChariotLeftArrow":
					AIHandler.instance.ChariotLeftArrowAction(obj.transform);
					break;
				case "TowerRightArrow":
					AIHandler.instance.TowerRightArrowAction(obj.transform);
					break;
				case "TowerLeftArrow":
					AIHandler.instance.TowerLeftArrowAction(obj.transform);
					break;
				case "TowerRightBomb":
				case "TowerLeftBomb":
				case "FireBall":
					AIHandler.instance.ChariotUpShieledAction(obj.transform);
					break;
				default:
					break;
			}
		}
	}
}
