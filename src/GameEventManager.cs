/*
 * OnlyIDSystem issues object IDs made of the local player index times ten million plus a running
 * counter, and tracks the highest player index seen. GS2Event holds the player attack start and
 * end events, with raise methods that skip when nothing is subscribed.
 */
using System;

//ID 的计算因该是 playerIndex +  1000000 诸如此类的
//每个玩家有特定的可选id
public class OnlyIDSystem : SingleBase<OnlyIDSystem> {

    int maxPlayerIndex = 0;

    int maxID = 1; 
    public int GetMaxID() {
        maxID++; 
        // The counter increments before use, so for player index 3 the first ID is 30000002.
        // Suffixes past 9999999 would overlap the next index's range.
        return SingleBase<GlobalInfo>.Instance.MyselfPlayerIndex * 10000000 + maxID;
    }
    public int GetMaxPlayerIndex() {
        maxPlayerIndex++;
        // Exceeding 21 only logs; the index is still returned.
        if (maxPlayerIndex >21) {
            UnityEngine.Debug.LogError("maxPlayerIndex 超过最大值 21 亿");
        }
        return maxPlayerIndex;
    }
    public void SetmaxPlayerIndex(int index) {
        // Only ever raises the stored index, never lowers it.
        if (index > maxPlayerIndex) {
            maxPlayerIndex = index;
        }
        if (maxPlayerIndex > 21) {
            UnityEngine.Debug.LogError("maxPlayerIndex 超过最大值 21 亿");

        }
    }
}

public class GS2Event : SingleBase<GS2Event> {
    public Action playerAttackStartEvent;
    public Action playerAttackEndEvent;

    public void CallPlayerAttackStartEvent() {
        if (playerAttackStartEvent != null) {
            playerAttackStartEvent();
        }
    }

    public void CallPlayerAttackEndEvent() {
        if (playerAttackEndEvent != null) {
            playerAttackEndEvent();
        }
    }
}
