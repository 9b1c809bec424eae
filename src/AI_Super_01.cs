/*
 * Decides one turn for a computer-controlled cell. GoAI reads the board through the CellAI helper
 * and builds sorted candidate lists, then sends return, cut and target orders back through that
 * same helper. The choice splits first on whether more attack tentacles than supply tentacles
 * point at this cell. It then splits on this cell's seed in tiers: below 1, up to 5, up to 60 and
 * above 60. The two lowest tiers only call SetReturn; the higher tiers may shorten long linked
 * tentacles and then aim a free tentacle at the first cell of the first non-empty list, in a fixed
 * priority order.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Has no fields, so each GoAI call works only from what the ai helper reports at that moment.
/// </summary>
public class AI_Super_01 : IAIBase
{
    public AI_Super_01()
    {
    }
    /// <summary>
    /// Every candidate list is built and sorted before any order is issued in this call, so the
    /// branches below choose from the board as it stood when the call began.
    /// </summary>
    public void GoAI(CellBase thisCell, CellAI ai)
    {
        // The counts of these two lists alone decide which outer branch runs below.
        List<Tentacler> AttackTentaclersToMe = ai.FilterAttack(ai.GetAllTargetTo(thisCell));
        List<Tentacler> SupplyTentaclersToMe = ai.FilterSupply(ai.GetAllTargetTo(thisCell));
        List<Tentacler> AllTentaclers = ai.GetAllTentaclers(thisCell);
        List<Tentacler> MyAllSupply = ai.FilterSupply(AllTentaclers);
        List<Tentacler> MyNoOwnerSupply = ai.FilterTargetTribe(AllTentaclers, CellBase.Tribe.NEUTRALITY);
        List<Tentacler> MyAllAttack = ai.FilterOnlyAttack(AllTentaclers);
        List<CellBase> MyAllSupplyCells = ai.TentaclersToTargetCells(MyAllSupply);
        // Sorted with the false flag so that the first entry is the supply target whose risk is
        // compared with this cell's risk below; it is only indexed after MyAllSupply.Count > 0 is
        // checked.
        ai.SortRisk(MyAllSupplyCells, false);
        List<Tentacler> MyAllAttackingUs = ai.FilterOnlyAttack(AttackTentaclersToMe);
        List<CellBase> sourceMyAllAttackCells = ai.TentaclersToCells(MyAllAttackingUs);
        // The budget passed to FilterReachable is (seed − 1) seed distances. With seed 12 and seed
        // distance d, the budget is 11d. SortDistance then orders the result for the [0] pick.
        List<CellBase> MyAllAttackCells = ai.FilterReachable(thisCell, sourceMyAllAttackCells, (ai.GetSeed(thisCell) - 1) * ai.GetSeedDistance(thisCell));
        ai.SortDistance(thisCell, MyAllAttackCells);

        // Cells listed by GetAllTargets are removed with Difference before the reach filter, so a
        // cell this one already targets is not picked again.
        List<CellBase> sourceAllNotFriendCells = ai.Difference(ai.GetAllEnemyCells(thisCell), ai.GetAllTargets(thisCell));
        // The enemy budget of (seed − 10) seed distances is the tightest of the four. For any seed
        // of 10 or less it is zero or negative; seed 8 gives −2d.
        List<CellBase> AllNotFriendCells = ai.FilterReachable(thisCell, sourceAllNotFriendCells, (ai.GetSeed(thisCell) - 10) * ai.GetSeedDistance(thisCell));
        ai.SortRisk(AllNotFriendCells, true);

        List<CellBase> sourceAllNeuCells = ai.Difference(ai.GetAllNeuCells(), ai.GetAllTargets(thisCell));
        // Neutral cells get a middle budget of (seed − 5) seed distances; seed 20 gives 15d.
        List<CellBase> AllNeuCells = ai.FilterReachable(thisCell, sourceAllNeuCells, (ai.GetSeed(thisCell) - 5) * ai.GetSeedDistance(thisCell));
        ai.SortDistance(thisCell, AllNeuCells);

        List<CellBase> sourceAllAllianceCells = ai.Difference(ai.GetAllAlly(thisCell), ai.GetAllTargets(thisCell));
        // The ally budget grows with the natural log of the seed. Seed 20 gives 12 × ln 20 − 25 ≈
        // 10.9 seed distances, seed 60 gives about 24.1, and seed 8 gives about −0.05.
        List<CellBase> AllAllianceCells = ai.FilterReachable(thisCell, sourceAllAllianceCells, (12 * Mathf.Log(ai.GetSeed(thisCell)) - 25) * ai.GetSeedDistance(thisCell));
        ai.SortDistance(thisCell, AllAllianceCells);


        // Fetched once, before any order. Every SetTarget below also requires it to be non-null,
        // so with no free tentacle this call can still return or cut but never calls SetTarget.
        Tentacler source = ai.GetAvailableTentacler(thisCell);


        // Also taken when both counts are zero.
        if (AttackTentaclersToMe.Count <= SupplyTentaclersToMe.Count)
        {

            // Below 1 seed, every tentacle of this cell is handed to SetReturn at once.
            if (ai.GetSeed(thisCell) < 1)
            {
                ai.SetReturn(AllTentaclers);

            }
            else if (ai.GetSeed(thisCell) <= 5)
            {


                // Tentacles to own supply targets go back before tentacles to neutral targets;
                // only one of the two lists is returned per call.
                if (MyAllSupply.Count > 0)
                {

                    ai.SetReturn(MyAllSupply);

                }
                else if (MyNoOwnerSupply.Count > 0)
                {

                    ai.SetReturn(MyNoOwnerSupply);
                }

            }
            else if (ai.GetSeed(thisCell) <= 60)
            {

                // The first supply target is returned only if its risk plus 2 is still below this
                // cell's risk. With own risk 5 and target risk 2, 4 < 5, so it is returned.
                if (MyAllSupply.Count > 0 && ai.GetRisk(MyAllSupplyCells[0]) + 2 < ai.GetRisk(thisCell))
                {
                    ai.SetReturn(ai.GetTentacler(thisCell, MyAllSupplyCells[0]));
                }
                // These checks run after the return above, not as alternatives to it. Above 15
                // seed, a linked attack is shortened by one seed distance when the target's total
                // seed exceeds its own seed by more than 5 and the link is longer than 10 seed
                // distances; a length of 12d passes the 12 > 10 test.
                if (ai.GetSeed(thisCell) > 15 && MyAllAttack.Count > 0)
                {
                    foreach (Tentacler tc in MyAllAttack)
                    {
                        if (ai.GetTentaclerState(tc) == Tentacler.State.LINKED && ai.GetTotalSeed(ai.GetTargetCell(tc)) > ai.GetSeed(ai.GetTargetCell(tc)) + 5 && ai.GetTentaclerDistance(tc) / ai.GetSeedDistance(thisCell) > 10)
                        {
                            ai.CutDistance(tc, 1 * ai.GetSeedDistance(thisCell));
                        }
                    }
                }
                if (ai.GetSeed(thisCell) > 15 && MyNoOwnerSupply.Count > 0)
                {
                    foreach (Tentacler tc in MyNoOwnerSupply)
                    {
                        // With target seed 3 and link length 6d, 6 > 5, so this neutral link is
                        // shortened by one seed distance.
                        if (ai.GetTentaclerState(tc) == Tentacler.State.LINKED && ai.GetTentaclerDistance(tc) / ai.GetSeedDistance(thisCell) > ai.GetSeed(ai.GetTargetCell(tc)) + 2)
                        {
                            // Logs the neutral target's seed for each such cut.
                            Debug.Log(ai.GetSeed(ai.GetTargetCell(tc)));
                            ai.CutDistance(tc, 1 * ai.GetSeedDistance(thisCell));
                        }
                    }
                }
                // Only the first matching pick is set: the nearest reachable attacker, an enemy
                // riskier than this cell, the nearest neutral cell, a qualifying ally, and finally
                // any enemy.
                if (source != null && MyAllAttackCells.Count > 0)
                {

                    ai.SetTarget(thisCell, MyAllAttackCells[0]);
                }
                else if (source != null && AllNotFriendCells.Count > 0 && ai.GetRisk(AllNotFriendCells[0]) > ai.GetRisk(thisCell))
                {

                    ai.SetTarget(thisCell, AllNotFriendCells[0]);
                }
                else if (source != null && AllNeuCells.Count > 0)
                {

                    ai.SetTarget(thisCell, AllNeuCells[0]);
                }
                else if (source != null && AllAllianceCells.Count > 0 && ai.GetRisk(AllAllianceCells[0]) > -3 && ai.GetRisk(AllAllianceCells[0]) - 1 > ai.GetRisk(thisCell))
                {

                    // The ally above needs risk above −3 and at least 1 more than this cell's.
                    // Ally risk 2 against own risk 0.5 passes both tests (2 − 1 = 1 > 0.5).
                    ai.SetTarget(thisCell, AllAllianceCells[0]);
                }
                else if (source != null && AllNotFriendCells.Count > 0)
                {

                    // Fallback with no risk test, so the top enemy that failed the earlier risk
                    // check can still be picked when the neutral and ally options fail.
                    ai.SetTarget(thisCell, AllNotFriendCells[0]);
                }
            }
            else if (ai.GetSeed(thisCell) > 60)
            {

                // Above 60 seed, the return uses a fixed bound instead: the first supply target
                // goes back only if its own risk is below −2.
                if (MyAllSupply.Count > 0 && ai.GetRisk(MyAllSupplyCells[0]) < -2)
                {
                    ai.SetReturn(ai.GetTentacler(thisCell, MyAllSupplyCells[0]));
                }
                // Same cut rule as the middle tier, with no extra seed floor.
                if (MyAllAttack.Count > 0)
                {
                    foreach (Tentacler tc in MyAllAttack)
                    {
                        if (ai.GetTentaclerState(tc) == Tentacler.State.LINKED && ai.GetTotalSeed(ai.GetTargetCell(tc)) > ai.GetSeed(ai.GetTargetCell(tc)) + 5 && ai.GetTentaclerDistance(tc) / ai.GetSeedDistance(thisCell) > 10)
                        {
                            ai.CutDistance(tc, 1 * ai.GetSeedDistance(thisCell));
                        }
                    }
                }

                if (source != null && MyAllAttackCells.Count > 0)
                {

                    ai.SetTarget(thisCell, MyAllAttackCells[0]);
                }
                else if (source != null && AllNotFriendCells.Count > 0 && ai.GetRisk(AllNotFriendCells[0]) > ai.GetRisk(thisCell))
                {

                    ai.SetTarget(thisCell, AllNotFriendCells[0]);
                }
                else if (source != null && AllNeuCells.Count > 0)
                {

                    ai.SetTarget(thisCell, AllNeuCells[0]);
                }
                else if (source != null && AllAllianceCells.Count > 0 && ai.GetRisk(AllAllianceCells[0]) > 0 && MyAllSupplyCells.Count > 0 && ai.GetRisk(MyAllSupplyCells[0]) - 1 > ai.GetRisk(thisCell))
                {

                    // Unlike the middle tier, this ally pick needs positive ally risk, and it
                    // compares the first supply target's risk minus 1 (not the ally's) with this
                    // cell's. It is skipped when there are no supply targets.
                    ai.SetTarget(thisCell, AllAllianceCells[0]);
                }
                else if (source != null && AllNotFriendCells.Count > 0)
                {

                    ai.SetTarget(thisCell, AllNotFriendCells[0]);
                }
            }
        }
        else if (AttackTentaclersToMe.Count > SupplyTentaclersToMe.Count)
        {
            // More attack than supply tentacles reach this cell here; below 1 seed it again
            // returns every tentacle.
            if (ai.GetSeed(thisCell) < 1)
            {
                ai.SetReturn(AllTentaclers);

            }

            else if (ai.GetSeed(thisCell) <= 5)
            {

                // If either supply list is non-empty, both are passed to SetReturn in turn, own
                // supply first. Attack tentacles are returned only when neither kind of supply
                // exists.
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


            else if (ai.GetSeed(thisCell) <= 60)
            {

                // Under attack in this tier, the first supply target is returned whenever the seed
                // is below 30, with no risk test.
                if (MyAllSupply.Count > 0 && ai.GetSeed(thisCell) < 30)
                {

                    ai.SetReturn(ai.GetTentacler(thisCell, MyAllSupplyCells[0]));
                }
                // Runs only above 30 seed, so a seed of exactly 30 neither returns nor cuts.
                if (ai.GetSeed(thisCell) > 30 && MyAllAttack.Count > 0)
                {
                    foreach (Tentacler tc in MyAllAttack)
                    {
                        if (ai.GetTentaclerState(tc) == Tentacler.State.LINKED && ai.GetSeed(ai.GetTargetCell(tc)) < ai.GetTentaclerDistance(tc) / ai.GetSeedDistance(thisCell) + 5)
                        {
                            // Passes the length minus (target seed + 2) seed distances. With
                            // length 10d and target seed 4, 4 < 15, so 10d − 6d = 4d is passed.
                            ai.CutDistance(tc, ai.GetTentaclerDistance(tc) - (ai.GetSeed(ai.GetTargetCell(tc)) + 2) * ai.GetSeedDistance(thisCell));
                        }
                    }
                }


                if (source != null && MyAllAttackCells.Count > 0)
                {

                    ai.SetTarget(thisCell, MyAllAttackCells[0]);
                }
                else if (source != null && AllNotFriendCells.Count > 0 && ai.GetRisk(AllNotFriendCells[0]) > ai.GetRisk(thisCell))
                {

                    ai.SetTarget(thisCell, AllNotFriendCells[0]);
                }
                else if (source != null && AllNeuCells.Count > 0)
                {

                    ai.SetTarget(thisCell, AllNeuCells[0]);
                }
                else if (source != null && AllAllianceCells.Count > 0 && ai.GetRisk(AllAllianceCells[0]) > -0.5 && MyAllSupplyCells.Count > 0 && ai.GetRisk(MyAllSupplyCells[0]) - 1 > ai.GetRisk(thisCell))
                {

                    // The ally risk threshold here is −0.5, and the first supply target's risk
                    // minus 1 must exceed this cell's risk.
                    ai.SetTarget(thisCell, AllAllianceCells[0]);
                }
                else if (source != null && AllNotFriendCells.Count > 0)
                {

                    ai.SetTarget(thisCell, AllNotFriendCells[0]);
                }
            }
            else if (ai.GetSeed(thisCell) > 60)
            {
                // Above 60 seed under attack, the return uses the relative rule: the supply
                // target's risk plus 2 must be below this cell's risk.
                if (MyAllSupply.Count > 0 && ai.GetRisk(MyAllSupplyCells[0]) + 2 < ai.GetRisk(thisCell))
                {
                    ai.SetReturn(ai.GetTentacler(thisCell, MyAllSupplyCells[0]));
                }
                // Same proportional cut as the tier below, but without the seed-above-30
                // condition.
                if (MyAllAttack.Count > 0)
                {
                    foreach (Tentacler tc in MyAllAttack)
                    {
                        if (ai.GetTentaclerState(tc) == Tentacler.State.LINKED && ai.GetSeed(ai.GetTargetCell(tc)) < ai.GetTentaclerDistance(tc) / ai.GetSeedDistance(thisCell) + 5)
                        {
                            ai.CutDistance(tc, ai.GetTentaclerDistance(tc) - (ai.GetSeed(ai.GetTargetCell(tc)) + 2) * ai.GetSeedDistance(thisCell));
                        }
                    }
                }
                if (source != null && MyAllAttackCells.Count > 0)
                {

                    // Same five-step target priority as the other branches.
                    ai.SetTarget(thisCell, MyAllAttackCells[0]);
                }
                else if (source != null && AllNotFriendCells.Count > 0 && ai.GetRisk(AllNotFriendCells[0]) > ai.GetRisk(thisCell))
                {

                    ai.SetTarget(thisCell, AllNotFriendCells[0]);
                }
                else if (source != null && AllNeuCells.Count > 0)
                {

                    ai.SetTarget(thisCell, AllNeuCells[0]);
                }
                else if (source != null && AllAllianceCells.Count > 0 && ai.GetRisk(AllAllianceCells[0]) > -0.5 && MyAllSupplyCells.Count > 0 && ai.GetRisk(MyAllSupplyCells[0]) - 1 > ai.GetRisk(thisCell))
                {

                    ai.SetTarget(thisCell, AllAllianceCells[0]);
                }
                else if (source != null && AllNotFriendCells.Count > 0)
                {

                    ai.SetTarget(thisCell, AllNotFriendCells[0]);
                }
            }
        }
    }
}
