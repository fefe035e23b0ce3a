/*
 * Defines the message types that views and states exchange through Bind, such as ClickDice,
 * handled by StaticState, and ClickSelect, handled by SelectState. Each class carries only the
 * data its receiver needs.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 静止阶段（骰子摇动）
/// </summary>
namespace EventType
{
    public class ClickDice
    {
    }

    public class ClickSelect
    {
        /// <summary>
        /// The option index chosen by the player. SelectState uses it to index the option lists of
        /// the current EventData.
        /// </summary>
        public int idx;

        public ClickSelect(int idx)
        {
            this.idx = idx;
        }
    }

    public class ClickAtk
    {
    }

    public class ClickHandCards
    {
        public Transform card;

        public ClickHandCards(Transform card)
        {
            this.card = card;
        }
    }

    public class ClickCard
    {
        public int idx;
        public ClickCard(int idx)
        {
            this.idx = idx;
        }
    }


    public class TipsEvent
    {
        public string txt;
        public int selectType;
        public TipsEvent(string p,int pSelectType)
        {
            txt = p;
            selectType = pSelectType;
        }
    }

    public class GameOver
    {
        public string describe;
        public GameOver(string describe)
        {
            this.describe = describe;
        }
    }

    public class DialogOver
    {
        public int count;
        public DialogOver(int count)
        {
            this.count = count;
        }

        public DialogOver()
        {
            count = 0;
        }
    }

    public class PopSelect
    {
        /// <summary>
        /// Keeps the caller's list itself, not a copy, so later changes to that list show through
        /// here.
        /// </summary>
        public List<int> points;
        public int nowIndex;
        public PopSelect(List<int> pNexts, int pIndex)
        {
            points = pNexts;
            nowIndex = pIndex;
        }
    }

    public class PathChoosing
    {
        public Vector2Int target;
        public PathChoosing(Vector2Int pV)
        {
            target = pV;
        }
    }
}
