/*
 * Shows direction buttons for choosing the next grid cell. Init compares each candidate cell's
 * position with the current cell, activates the matching button and wires it to execute
 * PathChoosing with that position and then destroy the selector.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PathSelect : MonoBehaviour
{
    public Button btnRight, btnDown, btnLeft, btnUp;

    public void Init(EventType.PopSelect e)
    {
        var now = GridsModel.Instance.GetDataById(e.nowIndex).pos;
        for (int i = 0; i < e.points.Count; i++)
        {
            var temp = GridsModel.Instance.GetDataById(e.points[i]).pos;
            // Checks run in the order right, down, left, up, so a point that is both right of and
            // below the current cell gets only the right button; a point at the same position gets
            // no button.
            if (temp.x > now.x)//向右
            {
                btnRight.gameObject.SetActive(true);
                // temp is declared inside the loop, so each listener captures its own point. If
                // two points map to the same direction, both listeners go on one button and a
                // single click executes PathChoosing for each.
                btnRight.onClick.AddListener(()=> {
                    MainFSM.Instance.Excute<EventType.PathChoosing>(new EventType.PathChoosing(temp));
                    Destroy(gameObject);
                });
            }
            else if(temp.y < now.y)//向下
            {
                btnDown.gameObject.SetActive(true);
                btnDown.onClick.AddListener(() => {
                    MainFSM.Instance.Excute<EventType.PathChoosing>(new EventType.PathChoosing(temp));
                    Destroy(gameObject);
                });
            }
            else if(temp.x < now.x)//向左
            {
                btnLeft.gameObject.SetActive(true);
                btnLeft.onClick.AddListener(() => {
                    MainFSM.Instance.Excute<EventType.PathChoosing>(new EventType.PathChoosing(temp));
                    Destroy(gameObject);
                });
            }
            else if(temp.y > now.y)//向上
            {
                btnUp.gameObject.SetActive(true);
                btnUp.onClick.AddListener(() => {
                    MainFSM.Instance.Excute<EventType.PathChoosing>(new EventType.PathChoosing(temp));
                    Destroy(gameObject);
                });
            }
        }

        Anim();
    }

    private void Anim()
    {
    }

}
