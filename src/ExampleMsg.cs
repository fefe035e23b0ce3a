/*
 * Message base whose event and destination IDs default to 0; ExampleMsg targets manager 100 with
 * event 1.
 */
using UnityEngine;
public class QMsg:IMsg
{
    public virtual int EventID { get; }
    public bool Processed { get; set; }
    public virtual int DestManagerID { get; }
}
public class ExampleMsg : QMsg
{
    public int exampleData;

    public override int EventID => 1; 

    public override int DestManagerID => 100;
}
