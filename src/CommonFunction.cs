using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using Encoding = System.Text.Encoding;

/// @brief   通常class
/// @details static class
///          考量到cs 無法做兩個class之間的繼承問題，故以其他方式設計
///          考量到cs 無法做兩個class之間的繼承問題，故以其他方式設計
// Version: 1.6
// 1. 常用的util功能，如路徑尋找、時間轉換、場景索引解碼
// 2. 字串轉換、比較值
// 3. 錯誤訊息輸出
// 4. 物件搜尋
// 6. 常用math
// 7. 位數換算
// v1.5：
// 1. FileWriteUncompressAllBytes
// v1.6:
// 2. RawSerialize
// 4. Dictionary key find by value
// 6. GetFilesRecursively
public static class CommonFunction
{
    /// <summary>
    /// 如果是在偵測用戶端機台中資料是否有被修改過使用測試，建議使用EncodeLzma & LzmaWriteBytesToFile; 解密測試使用DecodeLzma & FileReadUncompressAllBytes
    /// 使用Debug或一般用途：Decode : FileReadAllBytes; Encode:LzmaWriteBytesToFile
    /// 
    /// 分佈在 CompressProcess.DecodeLzma / CFileSystem.FileReadUncompressAllBytes
    /// Convert.string.LoadXmlFormZipFromLocal2 / CResourcePackageManager.LoadStringFormZipFromLocal2
    /// AssetBundleGenerator.LoadAssetBundleFromFile / XMLResourceManager.CreateResourceByBinary
    /// </summary>
    public static void FileWriteUncompressAllBytes(string filePath, byte[] bytes)
    {
        if (AssetBundleSettings.BundleFormat != AssetBundleFormat.Compression && System.IO.Path.GetExtension(filePath).Length == 0)
        { //沒有副檔名認為需要解密
            //是否已被解密過判斷
            byte[] dstBytes = null;
            if (CompressProcess.DecodeLzma(bytes, out dstBytes) == true)
            {
                CFile.WriteAllBytes(filePath, dstBytes);
            }
            else
            {//fail
                Debug.LogError(string.Format("解壓縮失敗：{0}", filePath));
            }
        }
        else
        {
            CFile.WriteAllBytes(filePath, bytes);
        }
    }

    /// <summary>data 轉成binary 格式</summary>
    public static byte[] RawSerialize(System.Object anything)
    {
        int rawsize = Marshal.SizeOf(anything);
        byte[] rawdatas = new byte[rawsize];
        GCHandle handle = GCHandle.Alloc(rawdatas, GCHandleType.Pinned);
        IntPtr buffer = handle.AddrOfPinnedObject();
        Marshal.StructureToPtr(anything, buffer, false);
        handle.Free();
        return rawdatas;
    }

    //! 含subDirectory,取得所有檔名
    public static void GetFilesRecursively(string path, string searchPattern, ref List<string> result)
    {
        if (result == null)
        {
            result = new List<string>();
        }

        string[] files = Directory.GetFiles(path, searchPattern);

        for (int i = 0; i < files.Length; i++)
        {
            result.Add(files[i]);
        }

        string[] subDirs = Directory.GetDirectories(path);

        if (subDirs.Length <= 0)
        {
            return;
        }

        for (int i = 0; i < subDirs.Length; i++)
        {
            GetFilesRecursively(subDirs[i], searchPattern, ref result);
        }
    } //! end of func GetFilesRecursively

    public static TKey FindKeyByValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TValue value)
    {
        if (dictionary == null)
        {
            throw new ArgumentNullException("dictionary");
        }

        foreach (KeyValuePair<TKey, TValue> item in dictionary)
        {
            if (value.Equals(item.Value))
            {
                return item.Key;
            }
        }

        return default(TKey);
    }

    public static bool SearchObject(GameObject parent, string component_name)
    {
        if (parent == null)
            return false;

        Transform[] childTransforms = parent.transform.GetComponentsInChildren<Transform>();
        foreach (Transform child in childTransforms)
        {
            if (child.name == component_name)
                return true;
        }
        return false;
    }

    /**
     * 搜尋某root node 下層含所有子節點是否有該名字(component_name)的node
     * 找到則回傳該node，否則為null例外。
     */
    public static GameObject FindObject(GameObject parent, string component_name)
    {
        if (parent == null)
            return null;

        Transform[] childTransforms = parent.transform.GetComponentsInChildren<Transform>();
        foreach (Transform child in childTransforms)
        {
            if (child.name == component_name)
                return child.gameObject;
        }

        return parent.transform.Find(component_name).gameObject;
    }

    //! 移除信封的缺漏字元
    public static string RemoveUnusedChars(string inputString)
    {
        int count = 0;

        while (count < inputString.Length)
        {
            if (inputString[count] == '\0')
            {
                break;
            }
            else
            {
                count++;
            }
        }

        if (count > 0)
        {
            return (inputString.Substring(0, count));
        }
        else
        {
            return string.Empty;
        }
    }

    /**
    * 解碼SceneId
    */
    public static int DecodeSceneIDFromInt(int encoded)
    {
        return encoded / 10000;
    }

    /**
        * 解碼Tag
        */
    public static int DecodeTagFromInt(int encoded)
    {
        int scid = DecodeSceneIDFromInt(encoded);
        return encoded - (scid * 10000);
    }

    //! 取得MarshalAs 設定的陣列大小
    public static int GetTypeSize(System.Reflection.FieldInfo Info)
    {
        object[] attArr = Info.GetCustomAttributes(false);
        if (attArr.Length > 0)
        {
            MarshalAsAttribute att = (MarshalAsAttribute)attArr[0];
            return att.SizeConst;
        }
        return 0;
    }

    //! byte -> field
    public static DecodeToByteResult BytesToField(System.IO.BinaryReader reader, ref System.Object obj, System.Reflection.FieldInfo Info)
    {
        try
        {
            if (obj == null || reader == null)
            {
                return DecodeToByteResult.Fail;
            }

            if (Info.FieldType == typeof(byte))
            {
                byte value = reader.ReadByte();
                Info.SetValue(obj, value);

                return DecodeToByteResult.Success;
            }

            if (Info.FieldType.IsEnum == true)
            {
                byte value = reader.ReadByte();
                Info.SetValue(obj, value);

                return DecodeToByteResult.Success;
            }

            if (Info.FieldType == typeof(char))
            {
                char value = reader.ReadChar();
                Info.SetValue(obj, value);

                return DecodeToByteResult.Success;
            }

            if (Info.FieldType == typeof(bool))
            {
                bool value = reader.ReadBoolean();
                Info.SetValue(obj, value);

                return DecodeToByteResult.Success;
            }

            if (Info.FieldType == typeof(sbyte))
            {
                sbyte value = reader.ReadSByte();
                Info.SetValue(obj, value);

                return DecodeToByteResult.Success;
            }

            if (Info.FieldType == typeof(ushort))
            {
                ushort value = reader.ReadUInt16();
                Info.SetValue(obj, value);

                return DecodeToByteResult.Success;
            }

            if (Info.FieldType == typeof(short))
            {
                short value = reader.ReadInt16();
                Info.SetValue(obj, value);

                return DecodeToByteResult.Success;
            }

            if (Info.FieldType == typeof(uint))
            {
                uint value = reader.ReadUInt32();
                Info.SetValue(obj, value);

                return DecodeToByteResult.Success;
            }

            if (Info.FieldType == typeof(int))
            {
                int value = reader.ReadInt32();
                Info.SetValue(obj, value);

                return DecodeToByteResult.Success;
            }

            if (Info.FieldType == typeof(float))
            {
                float value = reader.ReadSingle();
                Info.SetValue(obj, value);

                return DecodeToByteResult.Success;
            }

            if (Info.FieldType == typeof(double))
            {
                double value = reader.ReadDouble();
                Info.SetValue(obj, value);

                return DecodeToByteResult.Success;
            }

            if (Info.FieldType == typeof(ulong))
            {
                ulong value = reader.ReadUInt64();
                Info.SetValue(obj, value);

                return DecodeToByteResult.Success;
            }

            if (Info.FieldType == typeof(string))
            {
                int strLen = reader.ReadInt32() * sizeof(char);
                byte[] bytes = reader.ReadBytes(strLen);
                string value = Encoding.Unicode.GetString(bytes, 0, bytes.Length);

                Info.SetValue(obj, value);

                return DecodeToByteResult.Success;
            }
            if (Info.FieldType == typeof(byte[]))
            {
                byte[] value = Info.GetValue(obj) as byte[];
                if (value == null)
                {
                    return DecodeToByteResult.Fail;
                }

                reader.Read(value, 0, value.Length);

                return DecodeToByteResult.Success;
            }
            if (Info.FieldType == typeof(bool[]))
            {
                bool[] values = Info.GetValue(obj) as bool[];
                if (values == null)
                {
                    return DecodeToByteResult.Fail;
                }

                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = reader.ReadBoolean();
                }

                return DecodeToByteResult.Success;
            }
            if (Info.FieldType == typeof(ushort[]))
            {
                ushort[] values = Info.GetValue(obj) as ushort[];
                if (values == null)
                {
                    return DecodeToByteResult.Fail;
                }

                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = reader.ReadUInt16();
                }

                return DecodeToByteResult.Success;
            }
            if (Info.FieldType == typeof(short[]))
            {
                short[] values = Info.GetValue(obj) as short[];
                if (values == null)
                {
                    return DecodeToByteResult.Fail;
                }

                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = reader.ReadInt16();
                }

                return DecodeToByteResult.Success;
            }
            if (Info.FieldType == typeof(uint[]))
            {
                uint[] values = Info.GetValue(obj) as uint[];
                if (values == null)
                {
                    return DecodeToByteResult.Fail;
                }

                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = reader.ReadUInt32();
                }

                return DecodeToByteResult.Success;
            }
            if (Info.FieldType == typeof(int[]))
            {
                int[] values = Info.GetValue(obj) as int[];
                if (values == null)
                {
                    return DecodeToByteResult.Fail;
                }

                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = reader.ReadInt32();
                }

                return DecodeToByteResult.Success;
            }
            if (Info.FieldType == typeof(string[]))
            {
                string[] values = Info.GetValue(obj) as string[];
                if (values == null)
                {
                    return DecodeToByteResult.Fail;
                }

                for (int i = 0; i < values.Length; i++)
                {
                    int strLen = reader.ReadInt32() * sizeof(char);
                    byte[] bytes = reader.ReadBytes(strLen);
                    string value = Encoding.Unicode.GetString(bytes, 0, bytes.Length);

                    values[i] = value;
                }

                return DecodeToByteResult.Success;
            }

            return DecodeToByteResult.Fail;
        }
        catch
        {
            return DecodeToByteResult.Error;
        }
    }

    //! byte -> Array
    public static System.Array BytesToArray(System.IO.BinaryReader reader, System.Object obj, System.Reflection.FieldInfo info)
    {
        Array converArray = (Array)info.GetValue(obj);
        Type elementType = info.FieldType.GetElementType();

        if (converArray == null)
        {
            int size = GetTypeSize(info);
            converArray = Array.CreateInstance(elementType, size);
        }

        System.Reflection.FieldInfo[] sub_Info = elementType.GetFields();
        bool isFailed = false;

        for (int i = 0; i < converArray.Length; ++i)
        {
            System.Object subobj = converArray.GetValue(i);

            if (subobj == null)
            {
                subobj = System.Activator.CreateInstance(elementType);
            }

            for (int index = 0; index < sub_Info.Length; index++)
            {
                DecodeToByteResult result = BytesToField(reader, ref subobj, sub_Info[index]);

                if (result == DecodeToByteResult.Fail)
                {
                    //! 如果是空間陣列類型時
                    if (sub_Info[index].FieldType.IsArray == true)
                    {
                        Array subSpaceConveredArray = BytesToArray(reader, subobj, sub_Info[index]);
                        sub_Info[index].SetValue(subobj, subSpaceConveredArray);
                    }
                    else //! 如果是Table Type 類型，那就是一個TableTypeData，需進一步拆解編碼
                    {
                        System.Object subTableTypeData = sub_Info[index].GetValue(subobj);
                        DecodeToByteResult subResult = BytesToTypeData(reader, ref subTableTypeData);
                        if (subResult == DecodeToByteResult.Error)
                        {//! 如果解碼出問題的話，break
                            isFailed = true;
                            break;
                        }
                        sub_Info[index].SetValue(subobj, subTableTypeData);
                    }
                }
                else if (result == DecodeToByteResult.Error)
                {
                    isFailed = true;
                    break;
                }

                if (isFailed)
                {
                    break;
                }

            }

            converArray.SetValue(subobj, i);
        }

        return converArray;
    }

    //! byte -> table type data
    public static DecodeToByteResult BytesToTypeData(System.IO.BinaryReader reader, ref System.Object obj)
    {
        DecodeToByteResult result = DecodeToByteResult.Fail;
        if (obj == null || reader == null)
        {
            return result;
        }

        System.Reflection.FieldInfo[] info = obj.GetType().GetFields();
        result = DecodeToByteResult.Success;

        for (int i = 0; i < info.Length; ++i)
        {
            try
            {
                DecodeToByteResult fieldResult = BytesToField(reader, ref obj, info[i]);
                if (fieldResult == DecodeToByteResult.Fail)
                {
                    if (info[i] == null)
                    {
                        continue;
                    }

                    if (info[i].FieldType.IsArray == true)
                    { //! 如果是空間陣列類型時
                        Array spaceConveredArray = BytesToArray(reader, obj, info[i]);
                        if (spaceConveredArray == null)//AsTable被設成Ignore情況
                        {
                            continue;
                        }

                        info[i].SetValue(obj, spaceConveredArray);
                    }
                    else
                    { //! 如果是Table Type 類型，那就是一個TableTypeData，需進一步拆解編碼
                        System.Object subTableTypeData = info[i].GetValue(obj);
                        if (subTableTypeData == null)
                        {
                            continue;
                        }

                        DecodeToByteResult subResult = BytesToTypeData(reader, ref subTableTypeData);
                        if (subResult == DecodeToByteResult.Error)
                        {//! 如果解碼出問題的話，break
                            DebugError(string.Format("BytesToTypeData error at info {0}", info[i]));
                            obj = null;
                            result = DecodeToByteResult.Error;
                            break;
                        }
                        info[i].SetValue(obj, subTableTypeData);
                    }
                }

            }
            catch (System.Exception e)
            {
                DebugError(string.Format("BytesToTypeData error at info {0}\n{1}\n{2}", info[i], e.Message, e.StackTrace));
                obj = null;
                result = DecodeToByteResult.Error;
                break;
            }
        }

        return result;
    }

    public static bool ValueEqual(int val, float val2)
    {
        float dif = Math.Abs(val - val2);
        // 誤差小於一定數值才認為相同(float解釋進位時會有進位誤差)
        if (dif < 0.00001)
        {
            return true;
        }

        return false;
    }
    public static bool ValueEqual(float val, float val2)
    {
        float dif = Math.Abs(val - val2);
        // 誤差小於一定數值才認為相同(float解釋進位時會有進位誤差)
        if (dif < 0.00001)
        {
            return true;
        }

        return false;
    }

    public static Vector2 GetServerPos(Vector2 obIndex)
    {
        return new Vector2((int)(obIndex.x - 1) * 16, (int)(obIndex.y - 1) * 16);
    }


    /**
     * 取得目前position
     */
    public static Vector2 GetServerPos(Vector3 clientPos)
    {
        Vector2 serverPos = Vector2.zero;
        serverPos.x = Mathf.RoundToInt(ToServerUnit(clientPos.z));
        serverPos.y = Mathf.RoundToInt(ToServerUnit(clientPos.x));

        return serverPos;
    }

    /**
    * 取得目前position，包含高度
    */
    public static Vector3 GetServerPosWithHeight(Vector3 clientPos)
    {
        Vector3 serverPos = Vector3.zero;
        serverPos.x = Mathf.RoundToInt(ToServerUnit(clientPos.z));
        serverPos.y = Mathf.RoundToInt(ToServerUnit(clientPos.x));
        serverPos.z = Mathf.RoundToInt(ToServerUnit(clientPos.y));

        return serverPos;
    }

    /// <summary>
    /// 判斷兩個vector2是否一致
    /// </summary>
    public static bool IsSameVector(Vector2 vec1, Vector2 vec2)
    {
        return Mathf.Approximately(vec1.x, vec2.x) && Mathf.Approximately(vec1.y, vec2.y);
    }

    /// <summary>
    /// 判斷兩個vector3是否一致
    /// </summary>
    public static bool IsSameVector(Vector3 vec1, Vector3 vec2)
    {
        return Mathf.Approximately(vec1.x, vec2.x) && Mathf.Approximately(vec1.y, vec2.y) && Mathf.Approximately(vec1.z, vec2.z);
    }

    /// <summary>
    /// 將分鐘轉換為秒
    /// </summary>
    public static float MinuteToSecond(float minute)
    {
        return minute * 60;
    }

    /// <summary>
    /// 將分鐘轉換為毫秒
    /// </summary>
    public static float MinuteToMillisecond(float minute)
    {
        return SecondToMillisecond(MinuteToSecond(minute));
    }

    /// <summary>
    /// 將秒轉換為分鐘
    /// </summary>
    public static float SecondToMinute(float second)
    {
        return second / 60;
    }

    /// <summary>
    /// 將秒轉換為毫秒
    /// </summary>
    public static float SecondToMillisecond(float second)
    {
        return second * 1000;
    }

    /// <summary>
    /// 將毫秒轉換為秒
    /// </summary>
    public static float MillisecondToSecond(float millisecond)
    {
        return millisecond / 1000;
    }

    /// <summary>
    /// 將毫秒轉換為秒
    /// </summary>
    public static float MillisecondToSecond(System.UInt16 millisecond)
    {
        return millisecond / 1000f;
    }

    /** 取得超過n公分的最小消耗單位4公分 **/
    public static int ToServerUnit(int length)
    {
        int unit4 = MeterToCentimeter(length) / 4;
        unit4 += ((MeterToCentimeter(length) % 4) != 0) ? 1 : 0;
        return unit4;
    }

    /// <summary>
    /// 查詢超過指定長度最小的整數倍位置
    /// </summary>
    /// <param name="length">公尺</param>
    /// <returns>開啟幾格，值：0 ~ 19</returns>
    public static int ToServerUnit(float length)
    {
        int unit4 = Mathf.RoundToInt(MeterToCentimeterToFloat(length) / 4f);
        return unit4;
    }

    public static float ToClientUnit(int length)
    {
        return length * 4f / 100f;
    }

    public static float ToClientUnit(float length)
    {
        return length * 4 / 100;
    }

    private static readonly int[] PLAYER_SPEED_TO_DISTANCE = new int[]{
0, 24, 36, 48, 60, 72, 84, 96, 108, 120, 132, 144, 156, 168, 180,
192, 204, 216, 228, 240, 252, 264, 276, 288, 300, 312, 324, 336, 348, 360, 372,
384, 396, 408, 420, 432, 444, 456, 468, 480, 492, 504, 516, 528, 540, 552,
564, 576, 588, 600, 612, 624, 636, 648, 660, 672, 684, 696, 708, 720
    };

    public static float PlayerMoveDist(int moveSpeed)
    {
        float dist = 0;

        if (moveSpeed < 0 || moveSpeed >= PLAYER_SPEED_TO_DISTANCE.Length)
        {
            dist = ToClientUnit(PLAYER_SPEED_TO_DISTANCE[1]);
        }
        else
        {
            dist = ToClientUnit(PLAYER_SPEED_TO_DISTANCE[moveSpeed]);
        }

        return dist;
    }

    /// <summary>
    /// 由指定的LayerName建立Mask
    /// </summary>
    /// <param name="layerNames">The layer names.</param>
    /// <returns>Mask</returns>
    public static LayerMask CreateLayerMask(string[] layerNames)
    {
        LayerMask tempMask = (LayerMask)0;

        foreach (string layerName in layerNames)
        {
            tempMask = tempMask | CreateLayerMask(layerName).value;
        }
        return tempMask;
    }

    /// <summary>
    /// 由指定的LayerName建立Mask
    /// </summary>
    /// <param name="layerName">Layer name.</param>
    /// <returns>Mask.</returns>
    public static LayerMask CreateLayerMask(string layerName)
    {
        LayerMask layer = (LayerMask)(1 << LayerMask.NameToLayer(layerName));
        return layer;
    }

    /// <summary>
    /// F5或離線模式
    /// </summary>
    public static bool IsOffline
    {
        get
        {
            /// 很少情況為null，實體機台第一次進入時發生
            if (Client.Instance == null)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// 英吋轉公分
    /// </summary>
    public static float InchToCentimeter(int inch)
    {
        return inch * 2.54f;
    }

    public static float InchToCentimeter(float inch)
    {
        return inch * 2.54f;
    }

    /// <summary>
    /// 英吋轉公尺
    /// </summary>
    /// <param name="inch">英吋</param>
    public static float InchToMeter(int inch)
    {
        return CentimeterToMeter(InchToCentimeter(inch));
    }

    public static float InchToMeter(float inch)
    {
        return CentimeterToMeter(InchToCentimeter(inch));
    }

    public static float CentimeterToMeter(int centimeter)
    {
        return centimeter / 100f;
    }

    public static float CentimeterToMeter(float centimeter)
    {
        return centimeter / 100f;
    }

    public static int MeterToCentimeter(float meter)
    {
        return (int)(meter * 100);
    }

    public static float MeterToCentimeterToFloat(float meter)
    {
        return meter * 100;
    }

    /// <summary>
    /// 水平距離
    /// </summary>
    public static float HorizontalDistance(Vector3 point1, Vector3 point2)
    {
        point1.y = 0;
        point2.y = 0;
        return Vector3.Distance(point1, point2);
    }

    /// <summary>
    /// 取得兩物體的水平方向
    /// </summary>
    public static Vector3 HorizontalDirection(Vector3 src, Vector3 dest)
    {
        Vector3 direction = dest - src;
        direction.y = 0;
        return direction.normalized;
    }

    /// <summary>
    /// 移除特效帶來的Particle View
    /// </summary>
    public static void RemoveParticleView(GameObject go)
    {
        if (go == null) return;

        List<GameObject> tempGos = new List<GameObject>();
        for (int i = 0; i < go.transform.childCount; ++i)
        {
            Transform child = go.transform.GetChild(i);
            if (child.gameObject.name.ToLower().Contains("particle view"))
            {
                tempGos.Add(child.gameObject);
            }
        }

        foreach (GameObject g in tempGos)
        {
            if (g == null)
            {
                continue;
            }

            g.transform.parent = null;
            UnityEngine.Object.DestroyImmediate(g, true);
        }
    }

    public static void DestroyMesh(GameObject go)
    {
    }

    public static void DestroyMaterialsInChildren(GameObject go)
    {
        if (go == null) return;

        SkinnedMeshRenderer[] smrs = go.GetComponentsInChildren<SkinnedMeshRenderer>();
        if (smrs != null)
        {
            for (int i = 0; i < smrs.Length; i++)
            {
                if (smrs[i] != null)
                {
                    int materialCount = smrs[i].sharedMaterials.Length;
                    for (int j = 0; j < materialCount; j++)
                    {
                        UnityEngine.Object.DestroyImmediate(smrs[i].sharedMaterials[j]);
                        smrs[i].sharedMaterials[j] = null;
                    }
                }
            }
        }
    }

    public static void DestroyMaterial(GameObject go)
    {
        if (go == null) return;

        Renderer render = go.GetComponent<Renderer>();
        if (render != null)
        {
            int materialCount = render.sharedMaterials.Length;
            for (int i = 0; i < materialCount; ++i)
            {
                UnityEngine.Object.DestroyImmediate(render.sharedMaterials[i]);
            }
        }
    }

    /// <summary>
    /// 尋找骨架
    /// </summary>
    /// <param name="current">Current.</param>
    /// <param name="name">Name.</param>
    public static Transform SearchHierarchyForBone(Transform current, string name)
    {
        if (current == null || current.name == name) return current;

        if (string.IsNullOrEmpty(name)) return null;

        for (int i = 0; i < current.childCount; ++i)
        {
            Transform found = SearchHierarchyForBone(current.GetChild(i), name);
            if (found != null) return found;
        }

        return null;
    }

    /// <summary>
    /// 方向角水平轉角度
    /// </summary>
    public static float HorizontalAngle(Vector3 direction)
    {
        return (Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg);
    }

    /**
      * UI更新除錯訊息
      * @param msg 除錯訊息
      */
    [System.Diagnostics.Conditional("DEBUG")]
    public static void DebugMsg(string msg)
    {
    }

    /**
         * 輸出錯誤訊息
         * @param msg 錯誤訊息
         */
    public static void DebugError(string msg)
    {
#if DEBUG_ON
                Debug.LogError(msg);
#endif
    } //! end of voidf DebugError

    /**
         * 輸出警告訊息
         * @param msg 警告訊息
         */
    public static void DebugWarning(string msg)
    {
#if DEBUG_ON
                Debug.LogWarning(msg);
#endif
    } //! end of voidfDebugWarning

    //! 不管debug模式強制顯示錯誤訊息
    public static void ForceLogError(string msg)
    {
        Debug.LogError(msg);
    } //! end of vodf ForceLogError

    /// <summary>
    /// 獲取星期,
    /// </summary>
    /// <param name="yy">西元年</param>
    /// <param name="mm">月份</param>
    /// <param name="dd">日期</param>
    /// <returns>
    /// 輸入值不正確時回傳255,表示無意義, 星期日為0
    /// </returns>
    public static byte GetWeek(ushort yy, byte mm, byte dd)
    {
        if (yy <= 0)
        {
            return 255;
        }

        if (mm <= 0)
        {
            return 255;
        }

        if (mm > 12)
        {
            return 255;
        }

        if (dd <= 0)
        {
            return 255;
        }

        if (dd > DateTime.DaysInMonth(yy, mm))
        {
            return 255;
        }

        DateTime dt = new DateTime(yy, mm, dd);
        // week為0表示星期日
        return (byte)dt.DayOfWeek;
    }


    /// <summary>
    /// 時間A減時間B, 單位 秒
    /// </summary>
    /// <param name="timeA">減數</param>
    /// <param name="timeB">被減數</param>
    public static double CountTimeSecond(DateTime timeA, DateTime timeB)
    {
        try
        {
            TimeSpan _ts = timeA - timeB;
            return _ts.TotalSeconds;
        }
        catch
        {
            throw new ArgumentNullException("Count Time Second error");
        }
    }

    /// <summary> 將時間加上Second </summary>
    public static DecimalTime GetRealTimeAddSecond(DecimalTime t, byte second)
    {
        t.Second += second;
        if (t.Second > 59)
        {
            t.Minute += 1;
            t.Second -= (60);
        }
        if (t.Minute > 59)
        {
            t.Hour += 1;
            t.Minute -= (60);
        }
        if (t.Hour > 23)
        {
            t.Hour -= 24;
            DateTime time = new DateTime(t.Year, t.Month, t.Day, t.Hour, t.Minute, t.Second);
            time = time.AddDays(1);
            t.Year = (ushort)time.Year;
            t.Month = (byte)time.Month;
            t.Day = (byte)time.Day;
            t.Hour = (byte)time.Hour;
            t.Minute = (byte)time.Minute;
            t.Second = (byte)time.Second;
        }

        return t;
    }

    private static UnityEngine.GameObject GettraceObj(System.Object targetObj)
    {
        return null;
    }

    //! 取得byte某位位元值
    public static bool GetBit(this byte byt, byte index)
    {
        if (index < 0 || index > 7)
        {
            return false;
        }

        return (byt & GlobalConst.Maskbits[index]) != 0;
    }
    //! 設定byte某位位元值
    public static byte SetBits(this byte byt, byte index, bool value)
    {
        if (index < 0 || index > 7)
        {
            return 0;
        }

        if (value == true)
        {
            return (byte)(byt | GlobalConst.Maskbits[index]);
        }

        return (byte)(byt & GlobalConst.UnMaskbits[index]);
    }
    //! 取得Int某位位元值
    public static bool GetBit(this int parm, byte index)
    {
        if (index < 0 || index > 31)
        {
            return false;
        }

        int ANDNum = 1 << index;
        return (parm & ANDNum) != 0;
    }

    //! 取得ushort 某位位元直
    public static bool GetBit(this ushort parm, byte index)
    {
        if (index < 0 || index > 15)
        {
            return false;
        }

        ushort ANDNum = (ushort)(1 << index);
        return (parm & ANDNum) != 0;
    }

    //! 取得uint 某位位元直
    public static bool GetBit(this uint parm, byte index)
    {
        if (index < 0 || index > 31)
        {
            return false;
        }

        uint ANDNum = (uint)(1 << index);
        return (parm & ANDNum) != 0;
    }
    //! 設定Int 某位位元值
    public static int SetBits(this int parm, byte index, bool value)
    {
        if (index < 0 || index > 31)
        {
            return 0;
        }

        int byteIdx = index / 8;
        int bitIdx = index % 8;
        if (value == true)
        {
            int ORNum = GlobalConst.Maskbits[bitIdx] << (byteIdx * 8);
            return (parm | ORNum);
        }

        int ANDNum = ~(GlobalConst.Maskbits[bitIdx] << (byteIdx * 8));
        return (parm & ANDNum);
    }

    //! 設定ushort 某位位元值
    public static ushort SetBits(this ushort parm, byte index, bool value)
    {
        if (index < 0 || index > 15)
        {
            return 0;
        }

        int tempMask = 0;
        if (value == true)
        {
            tempMask = 1 << index;
            return (ushort)(parm | tempMask);
        }

        tempMask = ~(1 << index);
        return (ushort)(parm & tempMask);
    }
    //! 設定uint 某位質位元直
    public static uint SetBits(this uint parm, byte index, bool value)
    {
        if (index < 0 || index > 31)
        {
            return 0;
        }

        long tempMask = 0;
        if (value == true)
        {
            tempMask = 1 << index;
            return (uint)(parm | tempMask);
        }

        tempMask = ~(1 << index);
        return (uint)(parm & tempMask);
    }

    //! 取代字串中的msg id
    public static void ReplaceMsgIDstr(ref string parm)
    {
        parm = parm.Replace("|", '\n'.ToString());
    }

    //! 編碼字串成unicode
    public static string encode_hex_string(string s)
    {
        char[] chars = s.ToCharArray();
        StringBuilder ret = new StringBuilder(string.Empty, s.Length * 4);

        foreach (char c in chars)
        {
            ret.Append(((ushort)c).ToString("X4"));
        }

        return ret.ToString();
    }

    //! 解碼字串成unicode
    public static string decode_hex_string(string s)
    {
        if (s.Length % 4 != 0)
        {
            throw new Exception("decode char invalid param");
        }

        int char_count = s.Length / 4;

        StringBuilder ret = new StringBuilder(string.Empty, char_count);

        for (int i = 0; i < char_count; i++)
        {
            string ss = s.Substring(4 * i, 4);
            ushort u = (ushort)int.Parse(ss, System.Globalization.NumberStyles.HexNumber);

            char c = (char)u;
            ret.Append(c.ToString());
        }

        return ret.ToString();
    }

    //! 控制字串顏色(字串)
    public static string GetColorString(string iColor)
    {
        return string.Format("[[[color={0}]]]", iColor);
    }

    //! 控制字串顏色(rgb)
    public static string GetColorString(byte iR, byte iG, byte iB)
    {
        return string.Format("[[[color={0},{1},{2}]]]", iR, iG, iB);
    }

    //! 控制字串對齊方式
    public static string GetAlignString(TextAlignment iAlign)
    {
        string content = string.Empty;

        switch (iAlign)
        {
            case TextAlignment.Left:
                content = "left";
                break;
            case TextAlignment.Center:
                content = "center";
                break;
            case TextAlignment.Right:
                content = "right";
                break;
        }

        if (content != string.Empty)
        {
            content = string.Format("[[[align={0}]]]", content);
        }

        return content;
    }

    //! 控制字串大小
    public static string GetSizeString(byte iSize)
    {
        return string.Format("[[[size={0}]]]", iSize);
    }

    /**
      * 設定Object所屬的静态物件線束
      * @param obj 物件
      * @param isStatic 是否静态物件
        */
    public static void SetStaticRecursively(GameObject obj, bool isStatic)
    {
        if (obj == null)
        {
            return;
        }

        obj.isStatic = isStatic;

        foreach (Transform child in obj.transform)
        {
            SetStaticRecursively(child.gameObject, isStatic);
        }

        return;
    } //! end of static function


    /// <summary>    
    /// 設定Object所屬的Layer
    /// </summary>
    public static void SetLayerRecursively(Transform obj, int aLayer)
    {
        if (obj == null)
        {
            return;
        }

        foreach (Transform t in obj.GetComponentsInChildren<Transform>())
        {
            t.gameObject.layer = aLayer;
        }

        return;
    } //! end of static function


    /**
         * 設定Object所屬的Layer
         * @param obj 物件
         * @param aLayer Layer數字
         */
    public static void SetLayerRecursively(GameObject obj, int aLayer)
    {
        if (obj == null)
        {
            return;
        }

        if (obj.activeSelf == false) //!obj為夫結點時
        {
            obj.SetActive(true);
        }

        foreach (Transform t in obj.GetComponentsInChildren<Transform>(true))
        {
            t.gameObject.layer = aLayer;
        }

        return;
    } //! end of static void SetLayerRecursively

    /// <summary>
    /// 建立簡易立體物件
    /// </summary>
    public static MeshRenderer CreateSimpleMesh(string meshName, float width, float height)
    {
        Mesh mesh = new Mesh();
        mesh.name = meshName;
        mesh.Clear();

        //! Mesh 資訊
        Vector3[] Vertices = new Vector3[4];
        Vertices[0].x = -width / 2;
        Vertices[0].y = 0;
        Vertices[0].z = 0;
        Vertices[1].x = width / 2;
        Vertices[1].y = 0;
        Vertices[1].z = 0;
        Vertices[2].x = -width / 2;
        Vertices[2].y = height;
        Vertices[2].z = 0;
        Vertices[3].x = width / 2;
        Vertices[3].y = height;
        Vertices[3].z = 0;
        mesh.vertices = Vertices;

        int[] Triangles = new int[6];
        Triangles[0] = 0;
        Triangles[1] = 2;
        Triangles[2] = 1;
        Triangles[3] = 2;
        Triangles[4] = 3;
        Triangles[5] = 1;
        mesh.triangles = Triangles;

        Vector3[] Normals = new Vector3[4];
        Normals[0] = -Vector3.forward;
        Normals[1] = -Vector3.forward;
        Normals[2] = -Vector3.forward;
        Normals[3] = -Vector3.forward;
        mesh.normals = Normals;
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();

        Vector2[] UVs = new Vector2[4];
        UVs[0] = new Vector2(0, 0);
        UVs[1] = new Vector2(1, 0);
        UVs[2] = new Vector2(0, 1);
        UVs[3] = new Vector2(1, 1);
        mesh.uv = UVs;

        GameObject MeshObject = new GameObject(meshName);
        UnityEngine.Object.DontDestroyOnLoad(MeshObject);
        MeshFilter mf = null;
        mf = MeshObject.GetComponent<MeshFilter>();
        if (mf == null)
        {
            mf = MeshObject.AddComponent<MeshFilter>();
        }
        mf.mesh = mesh;

        MeshRenderer tm = MeshObject.AddComponent<MeshRenderer>();

        return tm;
    }

    //! Web read serialize data
    public static T[] WebReadSerializeData<T>(BinaryReader reader, int count)
    {
        T[] rawdata = null;

        System.IO.Stream input = reader.BaseStream;
        rawdata = new T[count];

        int idx = 0;

        while (input.Position < input.Length)
        {
            if (idx >= count)
            {
                break;
            }

            rawdata[idx] = System.Activator.CreateInstance<T>();
            System.Object tempobj = rawdata[idx];
            DecodeToByteResult result = CommonFunction.BytesToTypeData(reader, ref tempobj);
            if (result == DecodeToByteResult.Success)
            {
                rawdata[idx] = (T)tempobj;
            }

            ++idx;
        }

        if (count != rawdata.Length || input.Position != input.Length)
        {
            Debug.LogError(string.Format("資料結構大小錯誤：{0}", typeof(T).ToString()));
        }

        return rawdata;
    }

    public static void OpenGameStoreUrl(int index) {
        if( index == 0 ) {
            OpenGameStoreUrl();
        }
    }

    public static void OpenGameStoreUrl() {
        if (!string.IsNullOrEmpty(AppSettings.StoreUrl))
        {
            Application.OpenURL(AppSettings.StoreUrl);
        }
    }

    public static void RestartGame() {
        Client.Instance.Quit();
    }

    public static void MailProblem() {
        var playerData = PlayerControl.CurrentControl.PlayerData;

        var pName = playerData.Name;
        var pPhoneNumber = playerData.PhoneNumber;
        var deviceModel = SystemInfo.deviceModel;
        var operatingSystem = SystemInfo.operatingSystem;

        var pAliasName = playerData.AliasName;
        var pCardID = playerData.CardID;

        var mailTo = R_String.Get(405); // 寫信給支援中心
        var subject = R_String.Get(401); // 問題回報
        var body = string.Format(R_String.Get(402), new object[] { pName, pPhoneNumber, deviceModel, operatingSystem, pAliasName, pCardID });
        var mail = string.Format("mailto:{0}?Subject={1}&body={2}", mailTo, EscapeUri(subject), EscapeUri(body));
        Application.OpenURL(mail);
    }

    public static void MailInform(uint target_cardID, string target_aliasName) {
        var playerData = PlayerControl.CurrentControl.PlayerData;

        var pAliasName = playerData.AliasName;
        var pCardID = playerData.CardID;

        var mailTo = R_String.Get(405); // 寫信給支援中心
        var subject = R_String.Get(403); // 停權申訴
        var body = string.Format(R_String.Get(404), new object[] { target_aliasName, target_cardID, pAliasName, pCardID });
        var mail = string.Format("mailto:{0}?Subject={1}&body={2}", mailTo, EscapeUri(subject), EscapeUri(body));
        Application.OpenURL(mail);
    }

    private static string EscapeUri(string s) {
        return WWW.EscapeURL(s).Replace("+", "%20");
    }
}
