using System.Collections.Generic;

/// <summary>
/// 資料表的公開資料
/// </summary>
public class TableData
{
    #region GetData

    /// <summary>
    /// 回傳數值
    /// </summary>
    /// <typeparam name="T">資料表的結構 Table.Schema</typeparam>
    /// <param name="indexKey">索引鍵</param>
    /// <param name="value">資料的結構</param>
    /// <returns></returns>
    public static bool GetData<T>(int indexKey, out T value)
    {
        // A table of T must have been constructed first, or this throws; lookups go to the table
        // of T constructed last.
        return TableField<T>.GetValue(indexKey, out value);
    }

    /// <summary>
    /// 回傳數值
    /// </summary>
    /// <typeparam name="T">資料表的結構 Table.Schema</typeparam>
    /// <param name="indexKey">索引鍵</param>
    /// <returns></returns>
    public static T GetData<T>(int indexKey)
    {
        T value;
        // Gives default(T) when the key is absent.
        TableField<T>.GetValue(indexKey, out value);
        return value;
    }

    #endregion

    #region GetTable

    /// <summary>
    /// 回傳資料表
    /// </summary>
    /// <typeparam name="T">資料表的結構 Table.Schema</typeparam>
    /// <param name="value">資料表</param>
    /// <returns></returns>
    public static bool GetTable<T>(out TableField<T> value)
    {
        return TableField<T>.GetValue(out value);
    }

    /// <summary>
    /// 回傳資料表[不建議
    /// </summary>
    /// <typeparam name="T">資料表的結構 Table.Schema</typeparam>
    /// <returns></returns>
    public static TableField<T> GetTable<T>()
    {
        // Null when no table of T has been constructed.
        TableField<T> value;
        TableField<T>.GetValue(out value);
        return value;
    }

    /// <summary>
    /// 回傳資料表的清單
    /// </summary>
    /// <typeparam name="T">資料表的結構 Table.Schema</typeparam>
    /// <param name="value">資料表</param>
    /// <returns></returns>
    public static bool GetList<T>(out List<T> value)
    {
        // This is the table's own list, not a copy; the key lookup is kept separately and does not
        // see changes to it.
        return TableField<T>.GetValue(out value);
    }

    /// <summary>
    /// 回傳資料表的清單
    /// </summary>
    /// <typeparam name="T">資料表的結構 Table.Schema</typeparam>
    /// <returns></returns>
    public static List<T> GetList<T>()
    {
        return TableField<T>.GetList();
    }
    #endregion

}
