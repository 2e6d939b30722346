/*
 * Lays out four stages in a 2×2 grid, reusing existing StageItems and creating missing ones from
 * the prefab, numbers them 12 to 15, then opens them in row-major order: stage 12 opens unless
 * Complete, and a later stage with negative Stars opens when the one before has positive Stars.
 */
using UnityEngine;

public class WorldFinalController : ChampionShipModeController {

	protected override void InitStages()
	{
        bool isCompleteBefore = false;
        if (stages == null) {
            stages = new StageItem[4];
        }
        for (int y = 0; y < 2; y++) {
            for (int x = 0; x < 2; x++) {
                int index = (y * 2 + x);

                StageItem stage = stages[index];
                if (stage == null) {
                    stage = Instantiate(prefab) as StageItem;
                    stage.transform.parent = Conntent;
                    // x and y of 0 or 1 give offsets of -Size.x or 0 across and Size.y or 0 up.
                    stage.transform.localPosition = new Vector3((x-1)*stage.Size.x, (1-y)*stage.Size.y, 0f);
                    stage.OnSelect += OnSelect;

                    stages[index] = stage;
                }

                stage.index = index + 12;

                if (stage.Stars < 0 && isCompleteBefore) {
                    stage.state = StageItem.StateType.Open;
                }
                else if (stage.index == 12 && stage.state != StageItem.StateType.Complete) {
                    stage.state = StageItem.StateType.Open;
                }

                isCompleteBefore = stage.Stars > 0;
            }
        }
  	}
}
