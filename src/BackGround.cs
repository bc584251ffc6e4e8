/// <summary>
/// Holds a background picture ID and calls Listener.PicID after each set, whether set as a ushort
/// or as a BackGroundType cast from it. PicName looks the ID up in the table and gives string.Empty
/// when no row matches.
/// </summary>
public class BackGround
{
    public IBackGroundListener Listener;

    ushort _PicID;
    public ushort PicID
    {
        get { return _PicID; }
        set
        {
            _PicID = value;

            if (Listener != null)
            {
                Listener.PicID();
            }
        }
    }

    public BackGroundType PicType
    {
        get { return (BackGroundType)_PicID; }
        set
        {
            _PicID = (ushort)value;

            if (Listener != null)
            {
                Listener.PicID();
            }
        }
    }

    public string PicName
    {
        get
        {
            BackGroundData bgdata;
            return TableData.GetData(_PicID, out bgdata) ? bgdata.PicName : string.Empty;
        }
    }
}
