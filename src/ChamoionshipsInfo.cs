/*
 * Shows a pair of versus player cards. ShowPlayer fills each card with icon, name and level,
 * slides both cards to x 0 and plays the versus animation. Four seconds later CloseInfo snaps the
 * cards back out to x 450 and -450 and hides the panel, so the next ShowPlayer slides them in
 * again.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ChamoionshipsInfo : MonoBehaviour
{
    public Transform icon1;
    public Transform icon2;
    public GameObject vsAnim;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// A player with no icon leaves that card's image on whatever sprite it had before. The sprite
    /// pivot (0, 0) is the texture's bottom-left corner.
    /// </summary>
    public void ShowPlayer(Player player1, Player player2)
    {
        if (player1.playerIcon != null)
        {
            icon1.Find("IconRound").Find("HeadIcon").GetComponent<Image>().sprite = Sprite.Create(player1.playerIcon, new Rect(0, 0, player1.playerIcon.width, player1.playerIcon.height), new Vector2(0, 0));
        }
        icon1.Find("Name").GetComponent<Text>().text = player1.playerName;
        icon1.Find("Level").Find("Value").GetComponent<Text>().text = "Lv:" + player1.playerLv;

        if (player2.playerIcon != null)
        {
            icon2.Find("IconRound").Find("HeadIcon").GetComponent<Image>().sprite = Sprite.Create(player2.playerIcon, new Rect(0, 0, player2.playerIcon.width, player2.playerIcon.height), new Vector2(0, 0));
        }
        icon2.Find("Name").GetComponent<Text>().text = player2.playerName;
        icon2.Find("Level").Find("Value").GetComponent<Text>().text = "Lv:" + player2.playerLv;

        icon1.DOLocalMoveX(0, 0.3f);
        icon2.DOLocalMoveX(0, 0.3f);

        vsAnim.SetActive(true);
        DragonAnimManage.GetInstance().PlayAnimation(vsAnim, "newAnimation");

        // CloseInfo is invoked by name, so renaming that method silently stops the delayed close.
        Invoke("CloseInfo", 4);
    }

    private void CloseInfo()
    {
        icon1.DOLocalMoveX(450, 0);
        icon2.DOLocalMoveX(-450, 0);

        gameObject.SetActive(false);
    }
}
