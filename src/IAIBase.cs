/// <summary>
/// A computer opponent's rules for one cell; CellAI calls GoAI every timeRate seconds of play.
/// </summary>
public interface IAIBase {
	void GoAI(CellBase thisCell, CellAI ai);
}
