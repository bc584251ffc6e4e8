/*
 * A ball that adds to the score when the user's hand passes through it. Entering a UserHand
 * collider marks it as cut. Leaving afterwards returns it to CutWordController and raises the
 * score by ballPoint. An exit with no earlier enter does nothing.
 */
using UnityEngine;
using UnityEngine.Networking;


public class CorrectBall : MotherBall
{
    public override void CustomSetting(CustomBallData data)
    {
        Debug.Log("Correct");
        this.ballType = data.ballType;
        this.ballPoint = data.ballPoint;
    }

    public void ResetAllSetting(GameModeData data)
    {
        base.ResetAllSetting(data);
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
            CutWordController.Instance.IncreaseUserScore(ballPoint);
        }
    }
}
