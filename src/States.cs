/// <summary>
/// The states of a skill button (GameItem). INIT comes first, so it is a new button's state.
/// </summary>
public enum States {
	INIT,
	COOLING,
	READY,
	LOCK,
	NO_MONEY,
	LOCKON,
	USE,
	NO_MONEY_COOLING
}
