/*
 * A ball that lowers the score when the user's hand passes through it. Leaving after a UserHand
 * enter returns it to CutWordController and subtracts ballPoint.
 */
using UnityEngine;
using UnityEngine.Networking;


public class TripBall : MotherBall
{
    public override void CustomSetting(CustomBallData data)
    {
        this.ballType = data.ballType;
        this.ballPoint = data.ballPoint;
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
        // An exit alone counts nothing; cutInBall must have been set by an earlier UserHand enter.
        if (C.gameObject.tag == "UserHand" && this.cutInBall)
        {
            CutWordController.Instance.ReturnBall(ball);
            CutWordController.Instance.DecreaseUserScore(ballPoint);
        }
    }
}
