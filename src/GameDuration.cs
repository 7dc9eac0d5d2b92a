/*
 * Counts whole seconds of play into Global's persisted SessionDuration and
 * GameDurationForRatingPitch counters. It also measures frames per second in one-second windows,
 * folding each window's count into Global's min, max, running total and window count.
 */
using UnityEngine;

public class GameDuration : MonoBehaviour {

	private float startTime ;
	float fpsWindowStart;
	public int fps;
	public int lastFPS;
	//called at Start

	void Start () {
		startTime =Time.time;
		fpsWindowStart = Time.timeSinceLevelLoad;

		// Only the total and window count are reset per scene load; minFPS and maxFPS keep their
		// extremes across loads.
		Global.fpsCounter = 0;
		Global.totalFPS = 0;

	}

	//called per frame
	void Update () {
		if (startTime + 1 <= Time.time)
		{
			startTime = Time.time;
			Global.SessionDuration++;
			Global.GameDurationForRatingPitch ++;
		}

		//FPS

		if(Time.timeSinceLevelLoad - fpsWindowStart <= 1)
		{
			fps++;
		}
		else
		{

			// The +1 counts the frame that closes the window, which the else branch does not add
			// to fps.
			lastFPS = fps+1;
			if(lastFPS < Global.minFPS)
				Global.minFPS = lastFPS;

			if(lastFPS > Global.maxFPS)
				Global.maxFPS = lastFPS;
					
			Global.fpsCounter ++;
			fpsWindowStart = Time.timeSinceLevelLoad;
			fps = 0;

			Global.totalFPS+= lastFPS;

		}

	}
}
