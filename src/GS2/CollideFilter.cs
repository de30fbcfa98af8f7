/*
 * Decides whether two units may collide, by named filter. CanCollideFilter maps each name constant
 * to the predicate of the same name. The line helpers decide from a line unit's MetalInfo
 * elements.
 */
using UnityEngine;

namespace GS2 {
    public static class CollideFilter
    {
        public const string allCollideFilter = "AllCollideFilter";
        public const string noneCollide = "NoneCollide";
        public const string bulletCollideFilter = "BulletCollideFilter";
        public const string enemyCollide = "EnemyCollide";
        public const string teamCollideUnit = "TeamCollideUnit";
        public const string notTeamCollide = "NotTeamCollide";
        /// <summary>
        /// An unknown filter name is logged and counts as no collision.
        /// </summary>
        public static bool CanCollideFilter(string collideFilterName, Unit target, Unit gsu)
        {
            switch (collideFilterName)
            {
                case allCollideFilter:
                    return AllCollideFilter(target, gsu);
                case noneCollide:
                    return NoneCollide(target, gsu);
                case bulletCollideFilter:
                    return BulletCollideFilter(target, gsu);
                case enemyCollide:
                    return EnemyCollide(target, gsu);
                case teamCollideUnit:
                    return TeamCollideUnit(target, gsu);
                case notTeamCollide:
                    return NotTeamCollide(target, gsu);

                default:
                    Debug.Log("# 不支持的碰撞过滤器：" + collideFilterName);
                    return false;
            }
        }
        /// <summary>
        /// True for any non-null gsu, whatever the teams.
        /// </summary>
        public static bool AllCollideFilter(Unit target, Unit gsu)
        {
            if (gsu == null)
            {
                return false;
            }
            return true;
        }
        public static bool NoneCollide(Unit target, Unit gsu)
        {
            return false;
        }

        /// <summary>
        /// A null gsu never collides. A gsu on the "Floor" layer always collides, whatever the
        /// teams. Otherwise FieldManager.CanAttack decides, with gsu's team passed first.
        /// NotTeamCollide passes the two teams in the opposite order. If "Floor" is not a defined
        /// layer, NameToLayer gives -1, which no object's layer equals.
        /// </summary>
        public static bool BulletCollideFilter(Unit target, Unit gsu)
        {
            if (gsu == null)
            {
                return false;
            }
            // 墙体
            if (gsu.gameObject.layer == LayerMask.NameToLayer("Floor"))
            {
                return true;
            }
            return FieldManager.CanAttack(gsu.teamID,target.teamID);
        }
        /// <summary>
        /// Unlike the filters above, this one and the next read gsu.teamID without a null check, so
        /// gsu must not be null.
        /// </summary>
        public static bool EnemyCollide(Unit target, Unit gsu)
        {
            return FieldManager.IsEnemy(target.teamID, gsu.teamID);
        }
        public static bool TeamCollideUnit(Unit target,Unit gsu)
        {
            return target.teamID == gsu.teamID;
        }
        public static bool NotTeamCollide(Unit target, Unit gsu)
        {
            return FieldManager.CanAttack(target.teamID, gsu.teamID);
        }


        /// <summary>
        /// Only the line's MetalInfo matters. The result is true only when the line has one and its
        /// first element is Laser, and the element percentages are not consulted.
        /// </summary>
        public static bool CanReflectLine(Unit line,Unit wall)
        {
            var lineElement = MetalAffect.GetMetalInfo(line);
            var wallElement = MetalAffect.GetMetalInfo(wall);

            if (lineElement != null && lineElement.eles.Count > 0)
            {
                if (lineElement.eles[0].ele == ElementType.Laser)
                    return true;
            }
            return false;
        }


        public static bool CanThroughLine(Unit line, Unit wall)
        {
            var lineElement = MetalAffect.GetMetalInfo(line);
            var wallElement = MetalAffect.GetMetalInfo(wall);

            if (lineElement != null && lineElement.eles.Count > 0)
            {
                if (lineElement.eles[0].ele == ElementType.Electricity)
                    return false;
            }
            return false;
        }

    }
}
