/*
 * DeviceStatus requests the advertising identifier, which is stored only later in the callback.
 * StageInfo carries the stage fields that ExamManager compares and copies.
 */
using UnityEngine;

/// <summary>
/// R端-考試戰情,部分實作原本介面.
/// </summary>
public class DeviceStatus
{
    public string AdvertisingId = string.Empty;

    public DeviceStatus() { }

    public void Status()
    {
        bool isOK = Application.RequestAdvertisingIdentifierAsync(
        (string advertisingId, bool trackingEnabled, string error) =>
        {
            AdvertisingId = advertisingId;
        });
    }
}

public class StageInfo
{
    public ushort ID;
    public byte Kind;
    public uint Num;
    public byte Status;
    public ushort PassWord;

    public StageInfo()
    {

    }
}
