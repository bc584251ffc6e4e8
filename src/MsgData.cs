/*
 * A plain data record for one message, with no behaviour.
 */
using System;

public class MsgData
{
    public byte SN;
    public uint CardID;
    public string NickName;
    public string Title;
    public DateTime Time;

}
