public class FileServerData
{
    public string Name;
    /// <summary>
    /// The game-server address; PicIP is a second address kept alongside it.
    /// </summary>
    public string IP;    //遊戲伺服器 IP
	public string PicIP; //熊貓插圖
}
