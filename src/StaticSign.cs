/*
 * Packs 1-based sign IDs into a byte array, eight per byte: sign n lives in byte (n-1)>>3 at bit
 * (n-1)&7. Update overwrites one whole byte and rebuilds ReceiveSigns with the sign IDs whose bits
 * went from 0 to 1 in that write. HasSign reads one bit, and HasReceiveSign checks only the latest
 * accepted Update.
 */
using System;
using System.Collections.Generic;

public class StaticSign
{
    // 存取標記資料(所有標記資料皆使用8進制表示)
    // 標記0 => 0000 0001
    // 標記1 => 0000 0010
    // 標記2 => 0000 0100
    // 標記3 => 0000 1000
    // 標記4 => 0001 0000
    // 標記5 => 0010 0000
    // 標記6 => 0100 0000
    // 標記7 => 1000 0000
    byte[] _data;
    // 除了紀錄Sign值之外，還要記錄是從多少變成1的
    List<int> _receiveSigns = new List<int>(8);
    
    // ====================================================================
    static byte[] TEST_FLAGS = { 0x01, 0x02, 0x04, 0x08, 0x10, 0x20, 0x40, 0x80 };
    // ====================================================================
    
    
    public StaticSign(int capacity)
    {
        // 防呆 小於0就使用0大小
        int iCapacity = Math.Max(0, capacity);

        // 建立陣列
        _data   = new byte[iCapacity];

        // 清空所有標記為0
        Clear();
    }

    /// <summary>
    /// Returns the live array, so writes through it change flags without touching ReceiveSigns.
    /// </summary>
    public byte[] Signs
    {
        get
        {
            return _data;
        }
    }
    
    public List<int> ReceiveSigns
    {
        get
        {
            return _receiveSigns;
        }
    }

    /// <summary>
    /// 清除所有標記資料
    /// </summary>
    public void Clear()
    {
        // 清空所有標記為0
        Array.Clear(_data, 0, _data.Length);
    }
    
    /// <summary>
    /// Example: old byte 2 is 0x01 and Update(2, 0x05) runs; the base ID is 1 + (1&lt;&lt;3) = 9,
    /// bit 0 was already set, bit 2 is new, so the list becomes [11]. An out-of-range index returns
    /// before the list is cleared, which leaves the previous result in place.
    /// </summary>
    public void Update(ushort sign_index, byte sign_value)
    {
        // 陣列的index是從0開始，所以index要先扣1
        sign_index--;

        // 超過陣列範圍
        if (sign_index >= _data.Length)
        {
            // 發生錯誤離開
            return;
        }

        // 記錄舊有資料
        // 測試後發現，C#的值傳遞是複製一份value，所以不會改變原本的值
        byte oldvalue = _data[sign_index];

        // 把新值寫入
        _data[sign_index] = sign_value;
        
        // 記錄新舊值的差異 差異發生時記錄下index
        // 每次更新先清空
        _receiveSigns.Clear();
        // index0 -> sign1  index1 -> sign9
        int ibaseSignIndex  = 1 + (sign_index << 3);
        for (int i = 0; i < 8; ++i)
        {
            byte iFlag  = TEST_FLAGS[i];
            // Bits that turn off or stay on are not recorded.
            if ((oldvalue & iFlag) == 0 && (sign_value & iFlag) == iFlag)
            {
                // 原始位元不為1，但改變後的位元內含了TestFlag數值，表示該bit從0變成1，
                // 紀錄之。
                _receiveSigns.Add(ibaseSignIndex + i);
            }
        }
    }   // Update()
    
    /// <summary>
    /// 判斷id所對應的flag是否為1
    /// </summary>
    /// <param name="sign_id">標記的ID</param>
    /// <returns></returns>
    public bool HasSign(int sign_id)
    {
        // 防呆
        if (sign_id <= 0)
        {
            return false;
        }

        // 所有Sign的ID都是從1開始,所以要先減1
        --sign_id;

        // 尋找byte位置
        int pos  = sign_id >> 3;

        // 尋找bit位置
        int tmpFlag  = 1 << ( sign_id & 0x07);

        // 檢查是否超出範圍
        if( pos < _data.Length )
        {   // 資料有紀錄
            // Sign 11 becomes 10, which gives pos 1 and mask 1<<2 = 4.
            return ((_data[pos] & tmpFlag) )> 0;
        }
        else
        {   // 超出紀錄範圍，預設為0
            return false;
        }
    }
    
    
    /// <summary>
    /// 判斷收到的sign_id是否在
    /// </summary>
    /// <param name="sign_id"></param>
    /// <returns></returns>
    public bool HasReceiveSign(int sign_id)
    {
        // The list holds only the 0-to-1 changes from the most recent accepted Update.
        return _receiveSigns.Contains(sign_id);
    }
}   // class StaticSign
