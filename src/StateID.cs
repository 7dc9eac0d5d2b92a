/// <summary>
/// The menu states MenuSystem switches between. NullStateID must stay first: an unset stateID
/// reads as it, and MenuSystem uses it as "no state". The names are compared as strings
/// (Global.currentStateID.ToString()), so renaming a member breaks those checks.
/// </summary>
public enum StateID {
	NullStateID,
	LevelSelectionState,
	InGameMenuState,
	PauseMenuState,
	DeathMenuState,
	MissionMenuState,
	WatchVideoState
}
