using UnityEngine;

/// <summary>
/// A cell with no tentacles of its own, such as a neutral one: it neither grows nor sends, and is
/// taken over like any cell when seeds of another tribe beat its own.
/// </summary>
public class InactiveCell : CellBase {

	/// <summary>
	/// The end of the explode animation (CellAnimationNew.NukeExplode): the cell leaves the board.
	/// </summary>
	void Bomb() {
		board.Disappear(this);
	}
}
