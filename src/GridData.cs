/*
 * Holds one board cell: its grid position, the event it triggers, an icon and the ids of the cells
 * that follow it. pos is a public field so the loader can set x and y in place.
 */
using System.Collections.Generic;
using UnityEngine;

public class GridData
{
    private int id;
    public Vector2Int pos;
    private int eventId;
    private string icon;
    private List<int> nextId;
    public GridData()
    {
        id = 0;
        eventId = 0;
        pos = new Vector2Int();
        nextId = new List<int>();
        Icon = "";
        
    }

    public int Id { get => id; set => id = value; }
    public Vector2Int Pos { get => pos; set => pos = value; }
    public int EventId { get => eventId; set => eventId = value; }
    public List<int> NextId { get => nextId; set => nextId = value; }
    public string Icon { get => icon; set => icon = value; }
}
