/*
 * A penalty ball. On reset it shows a word chosen by RandomGetCorrectWord from the mode's
 * wrongWordList. A hand passing through it returns it to CutWordController and lowers the score by
 * ballPoint.
 */
using UnityEngine;
using UnityEngine.Networking;


public class WrongBall : MotherBall
{
    public override void CustomSetting(CustomBallData data)
    {
        this.ballType = data.ballType;
        this.ballPoint = data.ballPoint;
    }

    public void ResetAllSetting(GameModeData data)
    {
        base.ResetAllSetting(data);
        // Runs after the base reset, so this text is the one that stays.
        ballWord.text = RandomGetCorrectWord(data.wrongWordList);
    }

    void OnTriggerEnter2D(Collider2D C)
    {
        Debug.Log(C.gameObject.tag);
        if (C.gameObject.tag == "UserHand")
        {
            this.cutInBall = true;
        }
    }

    void OnTriggerExit2D(Collider2D C)
    {
        Debug.Log(C.gameObject.tag);
        if (C.gameObject.tag == "UserHand" && this.cutInBall)
        {
            CutWordController.Instance.ReturnBall(ball);
            CutWordController.Instance.DecreaseUserScore(ballPoint);
        }
    }
}
