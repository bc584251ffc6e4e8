/*
 * Holds the cut-word screen's references: the hand, the ball area, the score, topic and debug
 * texts, and a panel of buttons and scrollbars. The panel covers spawning and stopping balls,
 * speed and arc settings, stop-at-top modes and start-position modes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_CutWord : MonoBehaviour
{
	public GameObject userHand;
	public GameObject ballArea;
	public Text UserSocre;
	public Text CutWordTopic;
	public Text DebugMessage;
	public Button oneBall;
	public Button GenBall2;
	public Button GenBall12;
	public Button GenBall1;
	public Button GenBall051;
	public Button StopBall2;
	public Button StopBall12;
	public Button StopBall1;
	public Button StopBall051;
	public Button stopBall;
	public Scrollbar BallSpeed;
	public Scrollbar ParabolicMin;
	public Scrollbar ParabolicRange;
	public Text BallSpeedText;
	public Text ParabolicMinText;
	public Text ParabolicRangeText;
	public Button StopAtTop;
	public Button NonStopAtTop;
	public Button FixGen;
	public Button RandomGen;
}
