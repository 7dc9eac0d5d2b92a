using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Buys the two locked locations and the three energy packs through the store's billing. Only a
/// paid answer changes anything: a bought location is saved and the map is redrawn by
/// LevelSelection, and a bought energy pack adds its energy.
/// </summary>
public class InAppPurchase : MonoBehaviour {

	public static InAppPurchase THIS;
	public Text priceText;

	/// <summary>
	/// Set after a location is bought; LevelSelection redraws the map once and clears it.
	/// </summary>
	public static bool checkForMapUpdate;

	void Awake ()
	{
		THIS = this;
	}

	public void ProceedToPurchase (string sku)
	{
		Billing.Store.Purchase (sku, OnPurchaseResult);
	}

	void OnPurchaseResult (string sku, bool isPaid)
	{
		if (!isPaid) {
			return;
		}
		switch (sku) {
		case "oma_level2":
			Global.isPurchasedLevel2 = true;
			Global.levelsUnlocked [0] = true;	// OnCastleSelect opens location 1 by this slot
			SavePurchase ();
			break;
		case "oma_level3":
			Global.isPurchasedLevel3 = true;
			Global.levelsUnlocked [1] = true;
			SavePurchase ();
			break;
		case "oma_energy_pack1":
			AddEnergyPack (0);
			break;
		case "oma_energy_pack2":
			AddEnergyPack (1);
			break;
		case "oma_energy_pack3":
			AddEnergyPack (2);
			break;
		default:
			return;
		}
		FlurryClass.SendGenericEvent (EventName.Iap_Funnel_Complete, Param1.UDID, Param2.SessionCount.ToString (), Param3.LifeTimeSessionTime.ToString (), Param4.CurrentSessionTime.ToString (), Param5.TopScore.ToString (), Param6.UnlockedTill.ToString (), Param7.LocationNumber.ToString (), Param8.CurrentScreen, Param9.Button, Param10.EMPTY);
	}

	void SavePurchase ()
	{
		Global.SaveGamePlayerPrefs ();
		Global.SaveUnlockedLevels ();
		PlayerPrefs.Save ();
		checkForMapUpdate = true;
	}

	/// <summary>
	/// Column 0 of Global.energyPackValue is the pack's energy.
	/// </summary>
	void AddEnergyPack (int pack)
	{
		EnergySystem.instance.AddEnergyPoints (int.Parse (Global.energyPackValue [pack, 0]));
	}
}
