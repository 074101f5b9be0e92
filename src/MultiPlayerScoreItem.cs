/*
 * Scores one frame of a bowling-style sheet in a five-frame game. Init must run before SetScore.
 * SetScore stores a roll and sums the filled slots into _allTempScore. ShowScore writes the rolls,
 * with X or / marks. UpdateScore adds strike or spare bonuses read from the following frames in
 * MultiPlayerManage.Instance, then writes the frame total into the last text.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiPlayerScoreItem : MonoBehaviour
{
    /// <summary>
    /// Position of this frame in the manager's arrays, from which bonuses read index+1 and index+2.
    /// </summary>
    public int index;
    public Text[] scoreTexts;
    public int allScore;
    
    public int _allTempScore;
    public Score[] scores;
    public bool isStrike = false;
    public bool isSpare = false;
    public bool isServer = false;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // The last text shows the total, so three texts give two roll slots.
        scores = new Score[scoreTexts.Length - 1];
    }

    public void SetScore(int slot, int score)
    {
        // Overwrites any earlier roll in the slot, and slot must be below scores.Length. Rolls of
        // 7 and 2 sum to 9.
        scores[slot] = new Score(score);
        print("第" + index + "轮: " + slot + "球： 分数" + score);
        _allTempScore = 0;
        foreach (Score ball in scores)
        {
            if (ball != null)
            {
                _allTempScore += ball.Value;
            }
        }
    }

    public void ShowScore()
    {
        for (int i = 0; i < scoreTexts.Length - 1; i++)
        {
            if (scores[i] != null)
            {
                scoreTexts[i].text = scores[i].Value.ToString();
                // Once a filled slot is written, the strike or spare flag overrides the text of
                // slot 0 or slot 1.
                if (isStrike)
                {
                    this.scoreTexts[0].text = "X";
                }
                if (isSpare)
                {
                    scoreTexts[1].text = "/";
                }
            }
            else
            {
                scoreTexts[i].text = string.Empty;
            }
        }

        
    }

    public void UpdateScore()
    {
        allScore = _allTempScore;
        int scoreCount = 0;
        // A strike adds the next two rolls, and frame 4 gets no strike bonus.
        if (isStrike && index<4)
        {
          
            // isServer picks the side whose frames supply the bonus.
            Score[] nextScores = isServer ? MultiPlayerManage.Instance.serverScoreItems[index + 1].scores : MultiPlayerManage.Instance.clientScoreItems[index + 1].scores;
            foreach (Score score in nextScores)
            {
                if (score != null)
                {
                    allScore += score.Value;
                    scoreCount++;
                    if (scoreCount == 2)
                    {
                        break;
                    }
                }
                else
                {
                   
                    // An empty slot in the next frame, as after a second strike, takes the first
                    // roll of the frame after it. Strike, then [10, empty], then [7, …] gives
                    // 10+10+7 = 27.
                    if (index < 3)
                    {
                        Score afterNextScore = isServer ? MultiPlayerManage.Instance.serverScoreItems[index + 2].scores[0] : MultiPlayerManage.Instance.clientScoreItems[index+2].scores[0];
                        if (afterNextScore != null)
                        {
                            allScore += isServer ? MultiPlayerManage.Instance.serverScoreItems[index + 2].scores[0].Value : MultiPlayerManage.Instance.clientScoreItems[index + 2].scores[0].Value;
                            scoreCount++;
                            break;
                        }
                    }
                }
                
            }
        }
        // A spare adds the next frame's first roll, so 6+4 followed by 5 gives 15.
        if (isSpare)
        {
            if (index < 4)
            {
                Score score = isServer ? MultiPlayerManage.Instance.serverScoreItems[index + 1].scores[0] : MultiPlayerManage.Instance.clientScoreItems[index + 1].scores[0];
                if (score != null)
                {
                    allScore += isServer ? MultiPlayerManage.Instance.serverScoreItems[index + 1].scores[0].Value : MultiPlayerManage.Instance.clientScoreItems[index + 1].scores[0].Value;
                    scoreCount++;
                }
            }
            else if (index == 4)
            {
                print("第5个！！");
            }
        }
        // A total of zero leaves the total text as it was, whether no roll has scored yet or all
        // rolls scored zero.
        if (allScore != 0)
        {
            scoreTexts[scoreTexts.Length-1].text = allScore.ToString();
        }
    }
}
