/*
 * Picks one cell's orders per call through the CellAI helper, following the same flow as the other
 * GoAI variants. It builds sorted candidate lists, then branches on incoming attack versus supply
 * counts and on seed tiers: below 1, 1 to 5, above 5 to 60, and above 60. No SetTarget call is
 * made when GetAvaliableTentaclerCount reports exactly one. Supply returns depend on fixed risk
 * bounds for the first supply target, and attack links are cut only above 60 seed. The ally is
 * tried last and only above a risk threshold that varies by branch.
 */
using UnityEngine;
using System.Collections.Generic;

public class AI_Tellator_02 : IAIBase
{
    public AI_Tellator_02()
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
        // The attacker budget is (seed − 5) seed distances; seed 15 gives 10d.
        List<CellBase> MyAllAttackCells = ai.FilterReachable(thisCell, sourceMyAllAttackCells, (ai.GetSeed(thisCell) - 5) * ai.GetSeedDistance(thisCell));
        // Only this FATTY-filtered list is used for SetTarget.
        List<CellBase> MyAllAttackCellsFilered = ai.FilterExceptTribe(MyAllAttackCells, CellBase.Tribe.FATTY);
        ai.SortDistance(thisCell, MyAllAttackCellsFilered);

        List<CellBase> sourceAllNotFriendCells = ai.Difference(ai.GetAllEnemyCells(thisCell), ai.GetAllTargets(thisCell));
        List<CellBase> AllNotFriendCells = ai.FilterReachable(thisCell, sourceAllNotFriendCells, (ai.GetSeed(thisCell) - 5) * ai.GetSeedDistance(thisCell));
        // Attacker cells are subtracted after the reach filter, so enemies attacking this cell are
        // considered only through MyAllAttackCellsFilered.
        AllNotFriendCells = ai.Difference(AllNotFriendCells, MyAllAttackCells);
        ai.SortRisk(AllNotFriendCells, true);

        List<CellBase> sourceAllNeuCells = ai.Difference(ai.GetAllNeuCells(), ai.GetAllTargets(thisCell));
        List<CellBase> AllNeuCells = ai.FilterReachable(thisCell, sourceAllNeuCells, (ai.GetSeed(thisCell) - 5) * ai.GetSeedDistance(thisCell));
        ai.SortDistance(thisCell, AllNeuCells);

        List<CellBase> sourceAllAllianceCells = ai.Difference(ai.GetAllAlly(thisCell), ai.GetAllTargets(thisCell));
        // The ally budget of (seed − 10) seed distances is zero or negative for seeds up to 10.
        List<CellBase> AllAllianceCells = ai.FilterReachable(thisCell, sourceAllAllianceCells, (ai.GetSeed(thisCell) - 10) * ai.GetSeedDistance(thisCell));
        ai.SortDistance(thisCell, AllAllianceCells);


        // Read once, before any order. A count of exactly 1 blocks every SetTarget below; other
        // counts still need source to be non-null.
        int  AvaliableTentaclerCount = ai.GetAvaliableTentaclerCount(thisCell);
        Tentacler source = ai.GetAvailableTentacler(thisCell);


        // Also taken when both counts are zero.
        if (AttackTentaclersToMe.Count <= SupplyTentaclersToMe.Count)
        {

            if (ai.GetSeed(thisCell) < 1)
            {
                ai.SetReturn(AllTentaclers);

            }
            else if (ai.GetSeed(thisCell) >= 1 && ai.GetSeed(thisCell) <= 5)
            {


                // Own supply tentacles are returned before neutral ones, and only one list per
                // call.
                if (MyAllSupply.Count > 0)
                {

                    ai.SetReturn(MyAllSupply);

                }
                else if (MyNoOwnerSupply.Count > 0)
                {

                    ai.SetReturn(MyNoOwnerSupply);
                }

            }
            else if (ai.GetSeed(thisCell) > 5 && ai.GetSeed(thisCell) <= 60)
            {

                // A fixed bound: the first supply target goes back only when its risk is below
                // −1.5, whatever this cell's risk is.
                if (MyAllSupply.Count > 0 && ai.GetRisk(MyAllSupplyCells[0]) < -1.5)
                {
                    ai.SetReturn(ai.GetTentacler(thisCell, MyAllSupplyCells[0]));
                }
                // Targets are tried as attacker, enemy, neutral, then ally. The enemy pick has no
                // risk test, while the ally needs risk above 0.5.
                if (source != null && AvaliableTentaclerCount != 1 && MyAllAttackCellsFilered.Count > 0)
                {

                    ai.SetTarget(thisCell, MyAllAttackCellsFilered[0]);
                }
                else if (source != null && AvaliableTentaclerCount != 1 && AllNotFriendCells.Count > 0)
                {

                    ai.SetTarget(thisCell, AllNotFriendCells[0]);
                }
                else if (source != null && AvaliableTentaclerCount != 1 && AllNeuCells.Count > 0)
                {

                    ai.SetTarget(thisCell, AllNeuCells[0]);
                }
                else if (source != null && AvaliableTentaclerCount != 1 && AllAllianceCells.Count > 0 && ai.GetRisk(AllAllianceCells[0]) > 0.5)
                {

                    ai.SetTarget(thisCell, AllAllianceCells[0]);
                }
            }
            else if (ai.GetSeed(thisCell) > 60)
            {

                // Above 60 seed, the return bound tightens to risk below −2.
                if (MyAllSupply.Count > 0 && ai.GetRisk(MyAllSupplyCells[0]) < -2)
                {
                    ai.SetReturn(ai.GetTentacler(thisCell, MyAllSupplyCells[0]));
                }
                if (MyAllAttack.Count > 0)
                {
                    foreach (Tentacler tc in MyAllAttack)
                    {
                        // The target seed is compared with the link length in seed units plus 5.
                        if (ai.GetTentaclerState(tc) == Tentacler.State.LINKED && ai.GetSeed(ai.GetTargetCell(tc)) < ai.GetTentaclerDistance(tc) / ai.GetSeedDistance(thisCell) + 5)
                        {
                            // Passes the length minus (target seed + 2) seed distances. With
                            // length 12d and target seed 6, 6 < 17, so 12d − 8d = 4d is passed.
                            ai.CutDistance(tc, ai.GetTentaclerDistance(tc) - (ai.GetSeed(ai.GetTargetCell(tc)) + 2) * ai.GetSeedDistance(thisCell));
                        }
                    }
                }

                if (source != null && AvaliableTentaclerCount != 1 && MyAllAttackCellsFilered.Count > 0)
                {

                    ai.SetTarget(thisCell, MyAllAttackCellsFilered[0]);
                }
                else if (source != null && AvaliableTentaclerCount != 1 && AllNotFriendCells.Count > 0)
                {

                    ai.SetTarget(thisCell, AllNotFriendCells[0]);
                }
                else if (source != null && AvaliableTentaclerCount != 1 && AllNeuCells.Count > 0)
                {

                    ai.SetTarget(thisCell, AllNeuCells[0]);
                }
                else if (source != null && AvaliableTentaclerCount != 1 && AllAllianceCells.Count > 0 && ai.GetRisk(AllAllianceCells[0]) > 0.0)
                {

                    // Above 60 seed the ally only needs positive risk.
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

            else if (ai.GetSeed(thisCell) >= 1 && ai.GetSeed(thisCell) <= 5)
            {

                // Both supply lists go to SetReturn if either is non-empty; attack tentacles are
                // returned only when neither exists.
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


            else if (ai.GetSeed(thisCell) > 5 && ai.GetSeed(thisCell) <= 60)
            {

                // Under attack in this tier, the return bound loosens to risk below −1.
                if (MyAllSupply.Count > 0 && ai.GetRisk(MyAllSupplyCells[0]) < -1)
                {

                    ai.SetReturn(ai.GetTentacler(thisCell, MyAllSupplyCells[0]));
                }
                if (source != null && AvaliableTentaclerCount != 1 && MyAllAttackCellsFilered.Count > 0)
                {

                    ai.SetTarget(thisCell, MyAllAttackCellsFilered[0]);
                }
                else if (source != null && AvaliableTentaclerCount != 1 && AllNotFriendCells.Count > 0)
                {

                    ai.SetTarget(thisCell, AllNotFriendCells[0]);
                }
                else if (source != null && AvaliableTentaclerCount != 1 && AllNeuCells.Count > 0)
                {

                    ai.SetTarget(thisCell, AllNeuCells[0]);
                }
                else if (source != null && AvaliableTentaclerCount != 1 && AllAllianceCells.Count > 0 && ai.GetRisk(AllAllianceCells[0]) > 0.8)
                {

                    // The ally threshold of 0.8 is the strictest of the four branches.
                    ai.SetTarget(thisCell, AllAllianceCells[0]);
                }
            }
            else if (ai.GetSeed(thisCell) > 60)
            {
                // Above 60 seed under attack, the return bound is risk below −1.5.
                if (MyAllSupply.Count > 0 && ai.GetRisk(MyAllSupplyCells[0]) < -1.5)
                {
                    ai.SetReturn(ai.GetTentacler(thisCell, MyAllSupplyCells[0]));
                }
                if (MyAllAttack.Count > 0)
                {
                    foreach (Tentacler tc in MyAllAttack)
                    {
                        if (ai.GetTentaclerState(tc) == Tentacler.State.LINKED && ai.GetSeed(ai.GetTargetCell(tc)) < ai.GetTentaclerDistance(tc) / ai.GetSeedDistance(thisCell) + 5)
                        {
                            // Same proportional cut as the other above-60 branch.
                            ai.CutDistance(tc, ai.GetTentaclerDistance(tc) - (ai.GetSeed(ai.GetTargetCell(tc)) + 2) * ai.GetSeedDistance(thisCell));
                        }
                    }
                }
                if (source != null && AvaliableTentaclerCount != 1 && MyAllAttackCellsFilered.Count > 0)
                {

                    ai.SetTarget(thisCell, MyAllAttackCellsFilered[0]);
                }
                else if (source != null && AvaliableTentaclerCount != 1 && AllNotFriendCells.Count > 0)
                {

                    ai.SetTarget(thisCell, AllNotFriendCells[0]);
                }
                else if (source != null && AvaliableTentaclerCount != 1 && AllNeuCells.Count > 0)
                {

                    ai.SetTarget(thisCell, AllNeuCells[0]);
                }
                else if (source != null && AvaliableTentaclerCount != 1 && AllAllianceCells.Count > 0 && ai.GetRisk(AllAllianceCells[0]) > 0.5)
                {

                    // The ally needs risk above 0.5 in this branch.
                    ai.SetTarget(thisCell, AllAllianceCells[0]);
                }
            }
        }
    }
}
