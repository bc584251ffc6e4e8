/*
 * Polls the current controller's Heartbeat about once a second after PlayerControl has
 * initialised, and shows the result on ic_Signal as the red, yellow or green sprite.
 */
using UnityEngine.UI;
using UnityEngine;

public class ConnectSignalPrefab : MonoBehaviour
{
    public Image ic_Signal;     //圖片
    public Sprite ic_Green;     //正常
    public Sprite ic_Yellow;    //不穩定
    public Sprite ic_Red;       //無訊號

    private float _deltaTime;
    private Sprite _sprite;

    private void Update()
    {
        if (!PlayerControl.HasInit)
        {
            return;
        }

        _deltaTime += Time.deltaTime;

        if (_deltaTime < 1.0f)
        {
            return;
        }

        // The timer is reset to zero rather than reduced by one second, so time past the threshold
        // is dropped and checks stay at least a second apart.
        _deltaTime = 0.0f;

        if (PlayerControl.CurrentControl == null ||
            PlayerControl.CurrentControl.HeartbeatState == null)
        {
            _sprite = ic_Red;
        }
        else
        {
            Heartbeat state = PlayerControl.CurrentControl.HeartbeatState;

            if (!state.IsConnected)
            {
                _sprite = ic_Red;
            }
            else if (!state.IsGoodSignal)
            {
                _sprite = ic_Yellow;

                // A weak signal is seen again on every check, so the count test keeps a new dialog
                // from opening while any floating dialog is already shown.
                if (MessageDialog.GetFloatDialogCount() == 0)
                {
                    MessageDialog.Show(9);
                }
            }
            else
            {
                _sprite = ic_Green;
            }
        }

        if (ic_Signal.sprite != _sprite)
        {
            ic_Signal.sprite = _sprite;
        }
    }
}
