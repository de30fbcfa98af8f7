/*
 * Builds and tears down a level's scene through GS2System. It creates a floor whose model is the
 * current level's layout, one spring per layout spring, the player and a joystick, each from unit
 * config data looked up by a fixed id. It also applies upgrade stats from the RacketItem tables to
 * the player unit. Springs are tracked in springList as their load callbacks run. The other units
 * are found again in FieldManager by config id when the scene is destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using GS2;

public class LevelResManager
{
    public static LevelResManager inst;
    public static LevelResManager instance
    {
        get
        {
            return inst != null ? inst : (inst = new LevelResManager());
        }
    }

    /// <summary>
    /// 加载关卡
    /// </summary>
    public void LoadLevelMap()
    {
        // The floor reads the current level's CSV row, so the current level must be chosen before
        // this runs.
        LoadFloor();
        LoadAllSprings();
        LoadPlayer();
        LoadJoystick();
    }
    public void AddPlayerBuff()
    {
        // Only units created from the player's config id, the same id LoadPlayer uses, are
        // changed.
        foreach (var item in SingletonBehaviour<FieldManager>.Instance.units)
        {
            if (item.unitPName == "39ceca75-8f40-4511-80c4-f79047d26e4e")
            {
                // Tables are indexed by upgrade level minus one, so level 1 reads entry 0 and
                // level 0 would throw.
                float width = RacketItemDataManagerCsv.instance.Type3Datalist[GamePlayerInfo.Instance.EffectWidth - 1].Width;
                float length = RacketItemDataManagerCsv.instance.Type5Datalist[GamePlayerInfo.Instance.EffectLength - 1].Length;
                // Pre-item 2 trims width by 10 percent and pre-item 3 trims length by 10 percent;
                // only one of them applies.
                if (GamePlayerInfo.Instance.UsingPreItemID == 2)
                {
                    width *= 0.9f;
                }
                else if (GamePlayerInfo.Instance.UsingPreItemID == 3)
                {
                    length *= 0.9f;
                }
                item.actor.transform.GetComponent<PlayerModelCtrl>().ScaleWidth(width);
                item.actor.transform.GetComponent<PlayerModelCtrl>().ScaleLength(length);
                item.actor.transform.GetComponent<PlayerModelCtrl>().RetKnifeTowards();
                BBBMoveAffect aBBBMoveAffect = item.GetAffect<BBBMoveAffect>();
                float speed = RacketItemDataManagerCsv.instance.Type4Datalist[GamePlayerInfo.Instance.EffectSpeed - 1].Speed;
                if (GamePlayerInfo.Instance.UsingPreItemID == 1)
                {
                    speed *= 1.1f;
                }
                // The table value scales the unit's original speed. An original speed of 5 with a
                // table value of 1.2 and pre-item 1 gives 5 × 1.32 = 6.6.
                aBBBMoveAffect.maxSpeed = aBBBMoveAffect.originalSpeed * speed;

                AttrVHAffect aAttrVHAffect = item.GetAffect<AttrVHAffect>();
                // Health is reset to full at the table's maximum.
                aAttrVHAffect.max = RacketItemDataManagerCsv.instance.Type1Datalist[GamePlayerInfo.Instance.EffectHpLevel - 1].MaxHp;
                aAttrVHAffect.min = 0;
                aAttrVHAffect.cur = RacketItemDataManagerCsv.instance.Type1Datalist[GamePlayerInfo.Instance.EffectHpLevel - 1].MaxHp;
            }
        }
    }
    /// <summary>
    /// Repeats the width, length and speed part of AddPlayerBuff but reads ten upgrade levels
    /// higher, clamped to each table's last entry. Health is left unchanged.
    /// </summary>
    public void SpeicalAd()
    {
        foreach (var item in SingletonBehaviour<FieldManager>.Instance.units)
        {
            if (item.unitPName == "39ceca75-8f40-4511-80c4-f79047d26e4e")
            {
                int widthIndex = GamePlayerInfo.Instance.EffectWidth - 1 + 10;
                // With 100 width entries and upgrade level 95, index 94 + 10 = 104 is clamped to
                // 99.
                widthIndex = (widthIndex >= (RacketItemDataManagerCsv.instance.Type3Datalist.Count - 1) ? (RacketItemDataManagerCsv.instance.Type3Datalist.Count - 1) : widthIndex);
                float width = RacketItemDataManagerCsv.instance.Type3Datalist[widthIndex].Width;
                int lengthIndex = GamePlayerInfo.Instance.EffectLength - 1 + 10;
                lengthIndex = (lengthIndex >= (RacketItemDataManagerCsv.instance.Type5Datalist.Count - 1) ? (RacketItemDataManagerCsv.instance.Type5Datalist.Count - 1) : lengthIndex);
                float length = RacketItemDataManagerCsv.instance.Type5Datalist[lengthIndex].Length;
                if (GamePlayerInfo.Instance.UsingPreItemID == 2)
                {
                    width *= 0.9f;
                }
                else if (GamePlayerInfo.Instance.UsingPreItemID == 3)
                {
                    length *= 0.9f;
                }
                item.actor.transform.GetComponent<PlayerModelCtrl>().ScaleWidth(width);
                item.actor.transform.GetComponent<PlayerModelCtrl>().ScaleLength(length);
                item.actor.transform.GetComponent<PlayerModelCtrl>().RetKnifeTowards();
                BBBMoveAffect aBBBMoveAffect = item.GetAffect<BBBMoveAffect>();
                int speedIndex = GamePlayerInfo.Instance.EffectSpeed - 1 + 10;
                speedIndex = (speedIndex >= (RacketItemDataManagerCsv.instance.Type4Datalist.Count - 1) ? (RacketItemDataManagerCsv.instance.Type4Datalist.Count - 1) : speedIndex);
                float speed = RacketItemDataManagerCsv.instance.Type4Datalist[speedIndex].Speed;
                if (GamePlayerInfo.Instance.UsingPreItemID == 1)
                {
                    speed *= 1.1f;
                }
                aBBBMoveAffect.maxSpeed = aBBBMoveAffect.originalSpeed * speed;
            }
        }
    }
    /// <summary>
    /// 加载地板
    /// </summary>
    public void LoadFloor()
    {
        System.Action<GameObject> load = (go) =>
        {
        };

        // The explicit cast throws InvalidCastException if this config is some other type; the
        // cast is needed to reach modelName.
        UnitConfigData cd = (UnitConfigData)SingleBase<ConfigDataManager>.Instance.GetUnitData("3255bde4-b2f4-4113-b5dd-01bf50dc1587");
        if (cd == null)
        {
            Debug.LogWarning("找不到 指定的地板单位CD");
            return;
        }
        cd.modelName = LevelDataMgr.instance.GetCurentLevelCsvData().LevelDataName;

        GS2System.CreateUnit(null, cd, 0, load);
    }
    public void LoadPlayer()
    {

        // Only width and length are applied when the player loads; speed and health are set by
        // AddPlayerBuff.
        System.Action<GameObject> load = (go) =>
        {
            float width = RacketItemDataManagerCsv.instance.Type3Datalist[GamePlayerInfo.Instance.EffectWidth - 1].Width;
            float length = RacketItemDataManagerCsv.instance.Type5Datalist[GamePlayerInfo.Instance.EffectLength - 1].Length;
            if (GamePlayerInfo.Instance.UsingPreItemID == 2)
            {
                width *= 0.9f;
            }
            else if (GamePlayerInfo.Instance.UsingPreItemID == 3)
            {
                length *= 0.9f;
            }
            go.GetComponent<GS2.Unit>().actor.transform.GetComponent<PlayerModelCtrl>().ScaleWidth(width);
            go.GetComponent<GS2.Unit>().actor.transform.GetComponent<PlayerModelCtrl>().ScaleLength(length);

        };

        BaseConfigData cd = SingleBase<ConfigDataManager>.Instance.GetUnitData("39ceca75-8f40-4511-80c4-f79047d26e4e");
        if (cd == null)
        {
            Debug.LogWarning("找不到 指定的地板单位CD");
            return;
        }

        GS2System.CreateUnit(null, cd, 0, load);
    }
    public void LoadJoystick()
    {
        System.Action<GameObject> load = (go) =>
        {
        };

        BaseConfigData cd = SingleBase<ConfigDataManager>.Instance.GetUnitData("dbe96ef9-27bd-4e50-9472-6e783dd31d04");
        if (cd == null)
        {
            Debug.LogWarning("找不到 指定的地板单位CD");
            return;
        }

        GS2System.CreateUnit(null, cd, 0, load);
    }

    /// <summary>
    /// Filled only inside the spring load callbacks, so it holds the springs whose callback has
    /// already run.
    /// </summary>
    private List<GS2.Unit> springList = new List<Unit>();
    public void LoadAllSprings()
    {
        List<Vector3> sPosList = new List<Vector3>();
        List<Vector3> sRotateList = new List<Vector3>();
        LevelDataMgr.instance.GetCurrentLevelSpringPosAndRotateList(out sPosList, out sRotateList);
        for (int i = 0; i < sPosList.Count; i++)
        {
            LoadSpringByPos(sPosList[i],sRotateList[i]);
        }
    }
    void LoadSpringByPos(Vector3 pos, Vector3 rotate)
    {
        // The lambda captures this spring's pos and rotate, so each callback places its own unit.
        System.Action<GameObject> load = (go) =>
        {
            go.transform.position = pos;
            go.transform.eulerAngles = rotate;
            springList.Add(go.transform.GetComponent<Unit>());
        };
        BaseConfigData cd = SingleBase<ConfigDataManager>.Instance.GetUnitData("bcdcce96-c825-49b2-b6fa-330bdb5e0e7a");
        if (cd == null)
        {
            Debug.LogWarning("找不到 指定的地板单位CD");
            return;
        }

        GS2System.CreateUnit(null, cd, 0, load);
    }

    /// <summary>
    /// Calls ReturnGo on the floor, player and joystick units found in FieldManager, then on every
    /// tracked spring. It empties springList so the next level starts with no springs listed.
    /// </summary>
    public void DestroyScene()
    {
        if (!FieldManager.Instance)
        {
            Debug.LogError("FieldManager.Instance is null -------------------");
            return;
        }
        foreach (var item in FieldManager.Instance.units)
        {
            if (item.unitPName == "3255bde4-b2f4-4113-b5dd-01bf50dc1587")
            {
                item.ReturnGo();
                // Only the first matching unit of each kind is handled.
                break;
            }
        }
        foreach (var item in FieldManager.Instance.units)
        {
            if (item.unitPName == "39ceca75-8f40-4511-80c4-f79047d26e4e")
            {
                item.ReturnGo();
                break;
            }
        }
        foreach (var item in FieldManager.Instance.units)
        {
            if (item.unitPName == "dbe96ef9-27bd-4e50-9472-6e783dd31d04")
            {
                item.ReturnGo();
                break;
            }
        }
        foreach (var item in springList)
        {
            item.ReturnGo();
        }
        springList.Clear();
    }
}
