/*
 * Holds one text entry. Before loading, id is 0, the text is "Default" and icon is empty.
 */
using UnityEngine;

public class TextData 
{
    private int id;
    private string cn;
    private string icon;

    public TextData()
    {
        id = 0;
        cn = "Default";
        icon = "";
    }

    public int Id { get => id; set => id = value; }
    public string CN { get => cn; set => cn = value; }
    public string Icon { get => icon; set => icon = value; }
}
