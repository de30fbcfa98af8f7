using UnityEngine;

namespace Tables
{
    public enum TableFileExceptionType
    {
        /// <summary>
        /// 主键重复异常。
        /// </summary>
        DuplicatedKey,

        /// <summary>
        /// 找不到指定的头部行。
        /// </summary>
        HeadLineNull,

        /// <summary>
        /// 找不到指定的元数据描述行。
        /// </summary>
        MetaLineNull,

        /// <summary>
        /// 找不到指定的列。
        /// </summary>
        NotFoundHeader,

        /// <summary>
        /// 找不到主键对应的取值方法异常。
        /// </summary>
        NotFoundGetMethod,

        /// <summary>
        /// 未找到主键。
        /// </summary>
        NotFoundPrimaryKey,

        /// <summary>
        /// 未找到指定的行。
        /// </summary>
        NotFoundRow
    }
    /// <summary>
    /// Called with the failure kind and context arguments when a table file fails to load.
    /// </summary>
    public delegate void TableFileExceptionDelegate(TableFileExceptionType exceptionType, string[] args);
}
