/*
 * Holds one data table of row type T, loaded from bytes through TableDataReader. The most recently
 * constructed instance for each T is reachable through the static GetValue and GetList. Load keeps
 * the rows in file order in _list and builds _sortedRecords, a list of key/row pairs kept sorted
 * by binary-search insertion. Key lookups binary-search _sortedRecords, so they find only rows
 * that Load indexed.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>編輯完成的資料表，不可再相加</summary>
public class TableField<T> : ITableLoadStrategy
{
	private class Record
	{
		public int key;
		public T value;
	}

	private TableField() { }

	public TableField(string fileName)
	{
        _fileName = fileName;
        // Each construction replaces the static instance for T, so if two tables share a T, the
        // later one serves all static lookups.
        _instance = this;
	}

	public Type GetElementType()
	{
		return typeof(T);
	}

    ~TableField()
    {
        if (_list != null)
        {
            _list = null;
            _sortedRecords = null;
        }
    }

    /// <summary>
    /// The indexer takes a key, not a list position, and returns default(T) when the key is absent.
    /// </summary>
    public T this[int index]
    {
        get
        {
            T value;
            TryGetValue(index, out value);
            return value;
        }
    }

    public string FileName
    {
        get { return _fileName; }
    }

    public List<T> List
    {
        get { return _list; }
    }

    public int Count
    {
        // Counts rows in _list, which can exceed the indexed rows when a duplicate key stops Load.
        get { return _list.Count; }
    }

    public bool TryGetValue(int indexKey, out T value)
    {
        int keyIdx = this.SearchIndex(indexKey);
        value = keyIdx < 0 ? default(T) : this._sortedRecords[keyIdx].value;
        return keyIdx >= 0;
    }

    public bool ContainsKey(int indexKey)
    {
        return this.SearchIndex(indexKey) >= 0;
    }

    /// <summary>
    /// Binary search for the slot that keeps _sortedRecords sorted by ascending key; -1 means the
    /// key is already present. With keys 3, 7, 9, key 8 gives 2.
    /// </summary>
    int SearchInsertIndex(int indexKey)
    {
        int left = 0;
        int right = this._sortedRecords.Count - 1;
        while (left <= right)
        {
            int middle = (left + right) / 2;
            if (this._sortedRecords[middle].key < indexKey) left = middle + 1;
            else if (this._sortedRecords[middle].key > indexKey) right = middle - 1;
            else return -1;
        }
        // For an empty list, right starts at -1, the loop is skipped and 0 is returned.
        return left;
    }

    int SearchIndex(int indexKey)
    {
        int left = 0;
        int right = this._sortedRecords.Count - 1;
        while (left <= right)
        {
            int middle = (left + right) / 2;
            if (this._sortedRecords[middle].key == indexKey) return middle;
            else if (this._sortedRecords[middle].key < indexKey) left = middle + 1;
            else right = middle - 1;
        }
        return -1;
    }

    public void Clear()
    {
        this._list.Clear();
        this._sortedRecords.Clear();
    }

    /// <summary>
    /// The first public field of T is the key and must be ushort, byte or int; any other type fails
    /// the load. _list keeps file order while _sortedRecords holds the rows sorted by key.
    /// </summary>
    bool ITableLoadStrategy.Load(byte[] bytes)
    {
        T[] rows = TableDataReader.Load<T>(bytes);
        // Load replaces both lists with new ones sized to the row count, dropping earlier
        // contents.
        this._list = new List<T>(rows.Length);
        this._list.AddRange(rows);

        this._sortedRecords = new List<Record>(rows.Length);
        FieldInfo[] fields = typeof(T).GetFields();
        FieldInfo keyField = fields[0];
        Type keyType = keyField.FieldType;
        for (int i = 0; i < rows.Length; i++)
        {
            object row = rows[i];
            int rowKey;
            // Each key is unboxed as its exact type and then widened to int, so a ushort key of
            // 500 gives rowKey 500.
            if (keyType == typeof(UInt16)){ rowKey = (UInt16)keyField.GetValue(row); }
            else if (keyType == typeof(Byte)){ rowKey = (Byte)keyField.GetValue(row); }
            else if (keyType == typeof(Int32)){ rowKey = (Int32)keyField.GetValue(row); }
            else return false;

            // Inserting keys 9, 3, 7 in file order puts them at slots 0, 0 and 1, which yields 3,
            // 7, 9.
            int insertIdx = this.SearchInsertIndex(rowKey);
            if (insertIdx >= 0)
            {
                Record record = new Record();
                record.key = rowKey;
                record.value = rows[i];
                this._sortedRecords.Insert(insertIdx, record);
            }
            else
            {
                // A duplicate key stops the load; _list already holds every row, and _sortedRecords
                // holds only the rows before this one.
                CommonFunction.DebugError(string.Format("資料表的索引鍵重複：型別={0}  索引鍵={1}", this.GetType().ToString(), rowKey));
                return false;
            }
        }
        return true;
    }

	/// <summary>從每一種型別的資料表取值</summary>
    public static bool GetValue(int indexKey, out T value)
    {
        return _instance.TryGetValue(indexKey, out value);
    }

    /// <summary>取得資料表實例</summary>
    public static bool GetValue(out TableField<T> value)
    {
        value = _instance;
        return value != null;
    }

    /// <summary>取得資料表全部的內容(不可增減資料!)</summary>
    public static bool GetValue(out List<T> value)
    {
        // Returns the live _list rather than a copy, so any change a caller makes alters the
        // table.
        value = _instance.List;
        return value != null;
    }

    /// <summary>取得資料表全部的內容(不可增減資料!)</summary>
    public static List<T> GetList()
    {
        return _instance.List;
    }

    static TableField<T> _instance;
	string _fileName;
	/// <summary>
	/// Both lists start empty, so Count and lookups work before Load runs.
	/// </summary>
	List<T> _list = new List<T>(0);
	List<Record> _sortedRecords = new List<Record>(0);
}
