/*
 * Chooses one cell's orders per call through the CellAI helper, in the same shape as the other
 * GoAI variants: candidate lists first, then a split on incoming attack versus supply counts and
 * on seed tiers. Every seed above 5 is handled alike, with no split at 60. Attackers are passed
 * through FilterExceptTribe with FATTY before targeting, and cells whose tentacles supply this
 * cell are subtracted from the ally candidates. In that top tier the method may return one supply
 * tentacle and cut linked neutral and attack links. It then sets at most one new target, trying
 * attacker, neutral, enemy and ally cells in that order.
 */
using UnityEngine;
using System.Collections.Generic;

public class AI_Super_02 : IAIBase
{
    public AI_Super_02()
    {
    }
    public void GoAI(CellBase thisCell, CellAI ai)
    {
        List<Tentacler> AttackTentaclersToMe = ai.FilterAttack(ai.GetAllTargetTo(thisCell));
        List<Tentacler> SupplyTentaclersToMe = ai.FilterSupply(ai.GetAllTargetTo(thisCell));
        List<Tentacler> AllTentaclers = ai.GetAllTentaclers(thisCell);
        List<Tentacler> MyAllSupply = ai.FilterSupply(AllTentaclers);
        List<Tentacler> MyNoOwnerSupply = ai.FilterTargetTribe(AllTentaclers, CellBase.Tribe.NEUTRALITY);
        List<Tentacler> MyAllAttack = ai.FilterOnlyAttack(AllTentaclers);
        List<CellBase> MyAllSupplyCells = ai.TentaclersToTargetCells(MyAllSupply);
        ai.SortRisk(MyAllSupplyCells, false);
        List<Tentacler> MyAllAttackingUs = ai.FilterOnlyAttack(AttackTentaclersToMe);
        List<CellBase> sourceMyAllAttackCells = ai.TentaclersToCells(MyAllAttackingUs);
        // The attacker budget is (seed − 5) seed distances, the same as for enemies and neutrals;
        // seed 15 gives 10d.
        List<CellBase> MyAllAttackCells = ai.FilterReachable(thisCell, sourceMyAllAttackCells, (ai.GetSeed(thisCell) - 5) * ai.GetSeedDistance(thisCell));
        // Only this filtered list is sorted and used for SetTarget. The unfiltered
        // MyAllAttackCells is what gets subtracted from the enemy list below, so a cell dropped
        // here and removed there ends up in neither target list.
        List<CellBase> MyAllAttackCellsFilered = ai.FilterExceptTribe(MyAllAttackCells, CellBase.Tribe.FATTY);
        ai.SortDistance(thisCell, MyAllAttackCellsFilered);

        // Source cells of the supply tentacles aimed at this cell; they are subtracted from the
        // ally candidates.
        List<CellBase> MyAllSupplyTargetCells = ai.TentaclersToCells(SupplyTentaclersToMe);
        List<CellBase> sourceAllNotFriendCells = ai.Difference(ai.GetAllEnemyCells(thisCell), ai.GetAllTargets(thisCell));
        sourceAllNotFriendCells = ai.Difference(sourceAllNotFriendCells, MyAllAttackCells);
        List<CellBase> AllNotFriendCells = ai.FilterReachable(thisCell, sourceAllNotFriendCells, (ai.GetSeed(thisCell) - 5) * ai.GetSeedDistance(thisCell));
        ai.SortRisk(AllNotFriendCells, true);

        List<CellBase> sourceAllNeuCells = ai.Difference(ai.GetAllNeuCells(), ai.GetAllTargets(thisCell));
        List<CellBase> AllNeuCells = ai.FilterReachable(thisCell, sourceAllNeuCells, (ai.GetSeed(thisCell) - 5) * ai.GetSeedDistance(thisCell));
        ai.SortDistance(thisCell, AllNeuCells);

        List<CellBase> sourceAllAllianceCells = ai.Difference(ai.GetAllAlly(thisCell), ai.GetAllTargets(thisCell));
        sourceAllAllianceCells = ai.Difference(sourceAllAllianceCells, MyAllSupplyTargetCells);
        // Allies get the tightest budget, (seed − 10) seed distances, which is zero or below for
        // seeds up to 10.
        List<CellBase> AllAllianceCells = ai.FilterReachable(thisCell, sourceAllAllianceCells, (ai.GetSeed(thisCell) - 10) * ai.GetSeedDistance(thisCell));
        ai.SortDistance(thisCell, AllAllianceCells);

        Tentacler source = ai.GetAvailableTentacler(thisCell);


        // Also taken when both counts are zero.
        if (AttackTentaclersToMe.Count <= SupplyTentaclersToMe.Count)
        {

            if (ai.GetSeed(thisCell) < 1)
            {
                ai.SetReturn(AllTentaclers);

            }
            else if (ai.GetSeed(thisCell) <= 5)
            {


                if (MyAllSupply.Count > 0)
                {

                    ai.SetReturn(MyAllSupply);

                }
                else if (MyNoOwnerSupply.Count > 0)
                {

                    ai.SetReturn(MyNoOwnerSupply);
                }


            }
            else
            {

                // The first supply target goes back only while MyAllAttackingUs is non-empty; no
                // risk comparison is made.
                if (MyAllSupply.Count > 0 && MyAllAttackingUs.Count > 0)
                {
                    ai.SetReturn(ai.GetTentacler(thisCell, MyAllSupplyCells[0]));
                }
                // Above 10 seed, every linked tentacle to a neutral cell is shortened by one seed
                // distance, whatever its length.
                if (ai.GetSeed(thisCell) > 10 && MyNoOwnerSupply.Count > 0)
                {
                    foreach (Tentacler tc in MyNoOwnerSupply)
                    {
                        if (ai.GetTentaclerState(tc) == Tentacler.State.LINKED)
                        {
                            ai.CutDistance(tc, 1 * ai.GetSeedDistance(thisCell));
                        }
                    }
                }
                if (ai.GetSeed(thisCell) > 10 && MyAllAttack.Count > 0)
                {
                    foreach (Tentacler tc in MyAllAttack)
                    {
                        if (ai.GetTentaclerState(tc) == Tentacler.State.LINKED)
                        {
                            // A linked attack is cut by a fixed 0.1 when it is longer than 10 seed
                            // distances, or when the target's seed is below its length in seed
                            // distances plus 2. With length 4d and target seed 5, 5 < 6, so it is
                            // cut.
                            if (ai.GetTentaclerDistance(tc) / ai.GetSeedDistance(thisCell) > 10 || ai.GetSeed(ai.GetTargetCell(tc)) < (ai.GetTentaclerDistance(tc) / ai.GetSeedDistance(thisCell)) + 2)
                            {
                                ai.CutDistance(tc, 0.1f);
                            }

                        }
                    }
                }
                // Neutral cells are tried before enemies here, and neither the enemy nor the ally
                // pick has a risk test.
                if (source != null && MyAllAttackCellsFilered.Count > 0)
                {

                    ai.SetTarget(thisCell, MyAllAttackCellsFilered[0]);
                }
                else if (source != null && AllNeuCells.Count > 0)
                {

                    ai.SetTarget(thisCell, AllNeuCells[0]);
                }
                else if (source != null && AllNotFriendCells.Count > 0)
                {

                    ai.SetTarget(thisCell, AllNotFriendCells[0]);
                }
                else if (source != null && AllAllianceCells.Count > 0)
                {

                    ai.SetTarget(thisCell, AllAllianceCells[0]);
                }
            }
        }
        else if (AttackTentaclersToMe.Count > SupplyTentaclersToMe.Count)
        {
            // More attack than supply tentacles reach this cell; below 1 seed, every tentacle is
            // returned.
            if (ai.GetSeed(thisCell) < 1)
            {
                ai.SetReturn(AllTentaclers);

            }

            else if (ai.GetSeed(thisCell) <= 5)
            {

                // Both supply lists are passed to SetReturn if either is non-empty; attack
                // tentacles go back only when neither exists.
                if (MyAllSupply.Count > 0 || MyNoOwnerSupply.Count > 0)
                {

                    ai.SetReturn(MyAllSupply);

                    ai.SetReturn(MyNoOwnerSupply);
                }

                else if (MyAllAttack.Count > 0)
                {

                    ai.SetReturn(MyAllAttack);
                }
            }


            else
            {

                // Same return and cut rules as the branch above.
                if (MyAllSupply.Count > 0 && MyAllAttackingUs.Count > 0)
                {

                    ai.SetReturn(ai.GetTentacler(thisCell, MyAllSupplyCells[0]));
                }
                if (ai.GetSeed(thisCell) > 10 && MyNoOwnerSupply.Count > 0)
                {
                    foreach (Tentacler tc in MyNoOwnerSupply)
                    {
                        if (ai.GetTentaclerState(tc) == Tentacler.State.LINKED)
                        {
                            ai.CutDistance(tc, 1 * ai.GetSeedDistance(thisCell));
                        }
                    }
                }
                if (ai.GetSeed(thisCell) > 10 && MyAllAttack.Count > 0)
                {
                    foreach (Tentacler tc in MyAllAttack)
                    {
                        if (ai.GetTentaclerState(tc) == Tentacler.State.LINKED)
                        {
                            if (ai.GetTentaclerDistance(tc) / ai.GetSeedDistance(thisCell) > 10 || ai.GetSeed(ai.GetTargetCell(tc)) < (ai.GetTentaclerDistance(tc) / ai.GetSeedDistance(thisCell)) + 2)
                            {
                                ai.CutDistance(tc, 0.1f);
                            }
                        }
                    }
                }
                if (source != null && MyAllAttackCellsFilered.Count > 0)
                {

                    ai.SetTarget(thisCell, MyAllAttackCellsFilered[0]);
                }
                else if (source != null && AllNeuCells.Count > 0)
                {

                    ai.SetTarget(thisCell, AllNeuCells[0]);
                }
                else if (source != null && AllNotFriendCells.Count > 0)
                {

                    ai.SetTarget(thisCell, AllNotFriendCells[0]);
                }
                else if (source != null && AllAllianceCells.Count > 0 && AllAllianceCells[0] != null)
                {
                    // The first ally entry is also checked against null here, a test the matching
                    // pick in the other branch does not make.
                    ai.SetTarget(thisCell, AllAllianceCells[0]);
                }
            }
        }
    }
}
