/*
 * Decides how one AI cell spends its tentacles on each call. It builds candidate lists through the
 * CellAI helpers, then returns tentacles, trims linked ones or sets one new target. Incoming
 * tentacles are split into attacking and supplying ones, and comparing their counts picks one of
 * two nearly identical branches. Inside each branch the seed decides: below 1 every owned tentacle
 * is returned, from 1 to 5 some are pulled back, and above 5 the cell trims and may attack.
 */
using UnityEngine;


public class AI_Super_03 : IAIBase {
	public void GoAI(CellBase thisCell, CellAI ai )
	{
		var all_tentaclers_target = ai.FilterAttack(ai.GetAllTargetTo(thisCell));
		var ally_tentaclers_target = ai.FilterSupply(ai.GetAllTargetTo(thisCell));

		var all_tentaclers_thich_from_me = ai.GetAllTentaclers(thisCell);
		var ally_tentaclers_thich_from_me = ai.FilterSupply(all_tentaclers_thich_from_me);
		var neutrality_tentaclers_thich_from_me = ai.FilterTargetTribe(all_tentaclers_thich_from_me, CellBase.Tribe.NEUTRALITY);
		var attacker_tentaclers_thich_from_me = ai.FilterOnlyAttack(all_tentaclers_thich_from_me);
		var arrow_to_ally = ai.TentaclersToTargetCells(ally_tentaclers_thich_from_me);
		ai.SortRisk(arrow_to_ally, false);
		
		var all_tentaclers_threat_to_me = ai.FilterOnlyAttack(all_tentaclers_target);
		var cells_threat_to_me = ai.TentaclersToCells(all_tentaclers_threat_to_me);
		// Threat reach keeps 5 seeds in reserve: with seed 15 and seed distance 2 the budget is
		// (15 - 5) * 2 = 20.
		cells_threat_to_me = ai.FilterReachable(thisCell, cells_threat_to_me, (ai.GetSeed(thisCell) - 5) * ai.GetSeedDistance(thisCell));
		// FATTY cells are dropped only from the attack list; the unfiltered threat list is still
		// subtracted from enemy targets below.
		var cells_threat_to_me_except_tribe = ai.FilterExceptTribe(cells_threat_to_me, CellBase.Tribe.FATTY);
		ai.SortDistance(thisCell, cells_threat_to_me_except_tribe);
		
		var cells_ally_tried_to_give_seed = ai.TentaclersToCells(ally_tentaclers_target);
		// Enemy candidates exclude cells this cell already targets and cells already attacking it,
		// so threatening cells are not picked again as plain enemy targets.
		var cells_target_to_enemy = ai.Difference(ai.GetAllEnemyCells(thisCell), ai.GetAllTargets(thisCell));
		cells_target_to_enemy = ai.Difference(cells_target_to_enemy, cells_threat_to_me);
		cells_target_to_enemy = ai.FilterReachable(thisCell, cells_target_to_enemy, (ai.GetSeed(thisCell) - 5) * ai.GetSeedDistance(thisCell));
		ai.SortRisk(cells_target_to_enemy, true);
		
		var cells_target_to_neutrality  = ai.Difference(ai.GetAllNeuCells(), ai.GetAllTargets(thisCell));		
		cells_target_to_neutrality = ai.FilterReachable(thisCell, cells_target_to_neutrality, (ai.GetSeed(thisCell) - 5) * ai.GetSeedDistance(thisCell));
		ai.SortDistance(thisCell, cells_target_to_neutrality);

		var cells_target_to_ally  = ai.Difference(ai.GetAllAlly(thisCell), ai.GetAllTargets(thisCell));
		// Allies already supplying this cell are skipped, and the 10-seed margin halves the budget
		// of the example above: (15 - 10) * 2 = 10.
		cells_target_to_ally = ai.Difference(cells_target_to_ally, cells_ally_tried_to_give_seed);
		cells_target_to_ally = ai.FilterReachable(thisCell, cells_target_to_ally, (ai.GetSeed(thisCell) - 10) * ai.GetSeedDistance(thisCell));
		ai.SortDistance(thisCell, cells_target_to_ally);
		
		var available_attacker = ai.GetAvailableTentacler(thisCell);

		// Equal counts, or more incoming supply than attack, take this branch; the other branch
		// differs only in the 1 to 5 seed case and an extra null check on the ally target.
		if(all_tentaclers_target.Count <= ally_tentaclers_target.Count){

			if(ai.GetSeed(thisCell) < 1) {
				ai.SetReturn(all_tentaclers_thich_from_me);
			}
			else if(ai.GetSeed(thisCell) <= 5) {
				// With 1 to 5 seeds and no stronger attack, one group is returned: supply
				// tentacles first, neutral ones only when there is no supply.
				if(ally_tentaclers_thich_from_me.Count > 0) {
					ai.SetReturn(ally_tentaclers_thich_from_me);
				}
				else if(neutrality_tentaclers_thich_from_me.Count > 0) {
					ai.SetReturn(neutrality_tentaclers_thich_from_me);
				}
			}
			else {
				// Returns the first supply tentacle after the risk sort, and only while some
				// incoming tentacle attacks this cell.
				if(ally_tentaclers_thich_from_me.Count > 0 && all_tentaclers_threat_to_me.Count > 0) {
					ai.SetReturn(ai.GetTentacler(thisCell, arrow_to_ally[0]));
				}
				// 과한 중립 회수
				if(ai.GetSeed(thisCell) > 10 && neutrality_tentaclers_thich_from_me.Count > 0) {
					// Each linked neutral tentacle is cut by one seed distance; tentacles in other
					// states are left alone.
					foreach(var tentaclerTemp in neutrality_tentaclers_thich_from_me){
						if(ai.GetTentaclerState(tentaclerTemp) == Tentacler.State.LINKED){
							ai.CutDistance(tentaclerTemp, 1f * ai.GetSeedDistance(thisCell));
						}
					}
				}
				// 과한 공격 연장 회수
				if(ai.GetSeed(thisCell) > 10 && attacker_tentaclers_thich_from_me.Count > 0) {
					foreach(var attackerTemp in attacker_tentaclers_thich_from_me){
						if(ai.GetTentaclerState(attackerTemp) == Tentacler.State.LINKED){
							// Cuts a linked attack tentacle longer than 10 seed distances, or one
							// whose target has fewer seeds than its length in seed distances plus
							// 2: length 12 with seed distance 2 is 6, so a target below 8 seeds
							// triggers it.
							if( ai.GetTentaclerDistance(attackerTemp) / ai.GetSeedDistance(thisCell) > 10f || 
							   ai.GetSeed(ai.GetTargetCell(attackerTemp)) < ai.GetTentaclerDistance(attackerTemp) / ai.GetSeedDistance(thisCell) + 2f) {
								ai.CutDistance(attackerTemp, 0.1f);
							}
						}
					}
				}
				// At most one target per call, in order: nearest non-FATTY threat, then the first
				// enemy after the risk sort, then the nearest ally; nothing is set without an
				// available tentacle.
				if(available_attacker != null && cells_threat_to_me_except_tribe.Count > 0) {
					ai.SetTarget(thisCell, cells_threat_to_me_except_tribe[0]);
				}
				else if(available_attacker != null && cells_target_to_enemy.Count > 0) {
					ai.SetTarget(thisCell, cells_target_to_enemy[0]);
				}
				else if(available_attacker != null && cells_target_to_ally.Count > 0) {
					ai.SetTarget(thisCell, cells_target_to_ally[0]);
				}
			}
		}
		else if(all_tentaclers_target.Count > ally_tentaclers_target.Count){
			if(ai.GetSeed(thisCell) < 1) {
				ai.SetReturn(all_tentaclers_thich_from_me);
			}
			else if(ai.GetSeed(thisCell) <= 5) {
				// Under stronger attack with 1 to 5 seeds, supply and neutral tentacles are both
				// returned; attack tentacles go back only when neither group has any.
				if(ally_tentaclers_thich_from_me.Count > 0 || neutrality_tentaclers_thich_from_me.Count > 0) {
					
					ai.SetReturn(ally_tentaclers_thich_from_me);
					ai.SetReturn(neutrality_tentaclers_thich_from_me);
				}
				else if(attacker_tentaclers_thich_from_me.Count > 0) {
					ai.SetReturn(attacker_tentaclers_thich_from_me);
				}
			}
			else {
				if(ally_tentaclers_thich_from_me.Count > 0 && all_tentaclers_threat_to_me.Count > 0) {
					ai.SetReturn(ai.GetTentacler(thisCell, arrow_to_ally[0]));
				}
				// 과한 중립 회수
				if(ai.GetSeed(thisCell) > 10 && neutrality_tentaclers_thich_from_me.Count > 0) {
					foreach(var tentaclerTemp in neutrality_tentaclers_thich_from_me){
						if(ai.GetTentaclerState(tentaclerTemp) == Tentacler.State.LINKED){
							ai.CutDistance(tentaclerTemp, 1f * ai.GetSeedDistance(thisCell));
						}
					}
				}
				// 과한 공격 연장 회수
				if(ai.GetSeed(thisCell) > 10 && attacker_tentaclers_thich_from_me.Count > 0) {
					foreach(var attackerTemp in attacker_tentaclers_thich_from_me){
						if(ai.GetTentaclerState(attackerTemp) == Tentacler.State.LINKED){
							if( ai.GetTentaclerDistance(attackerTemp) / ai.GetSeedDistance(thisCell) > 10f || 
							   ai.GetSeed(ai.GetTargetCell(attackerTemp)) < ai.GetTentaclerDistance(attackerTemp) / ai.GetSeedDistance(thisCell) + 2f) {
								ai.CutDistance(attackerTemp, 0.1f);
							}
						}
					}
				}
				if(available_attacker != null && cells_threat_to_me_except_tribe.Count > 0) {
					ai.SetTarget(thisCell, cells_threat_to_me_except_tribe[0]);
				}
				else if(available_attacker != null && cells_target_to_enemy.Count > 0) {
					ai.SetTarget(thisCell, cells_target_to_enemy[0]);
				}
				else if(available_attacker != null && cells_target_to_ally.Count > 0 && cells_target_to_ally[0] != null) {
					ai.SetTarget(thisCell, cells_target_to_ally[0]);
				}
			}
		}
		
	}
}
