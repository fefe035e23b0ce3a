/*
 * Loads the event table. LoadData turns each element of the EventsConfig JSON array into an
 * EventData keyed by Id, copying scalar fields, a two-number position and several number lists.
 * Instance goes through QSingleton, so the loaded dictionary is shared by every caller.
 */
using UnityEngine;
using LitJson;
using QFramework;
    public class EventsModel : BaseModel<EventData>, ISingleton
    {
        public static EventsModel Instance
        {
            get
            {
                
                return QSingleton<EventsModel>.Instance;
            }
        }

        bool isFirstLoad = true;

        public void OnSingletonInit()
        {
        }

        public override void LoadData()
        {

            // isFirstLoad makes loading happen once, so a second call cannot add duplicate keys.
            if (isFirstLoad)
            {
                TextAsset asset = UnityEngine.Resources.Load<TextAsset>("Config/EventsConfig");
                JsonData json = LitJson.JsonMapper.ToObject(asset.text);
                for (int i = 0; i < json.Count; i++)
                {
                    EventData data = new EventData();

                    data.Id = (int)json[i]["Id"];
                    data.PlayerId = (int)json[i]["PlayerId"];
                    data.EventType = (int)json[i]["EventType"];
                    data.Name = json[i]["Name"].ToString();
                    data.Hp = (int)json[i]["Hp"];
                    data.CType = (CardType)(int)json[i]["CardType"];
                    // The config marks staying with 2: a value of 2 gives IsStay true, and 1 or
                    // any other number gives false.
                    data.IsStay = ((int)json[i]["IsStay"] == 2);

                    // Reading through ToString and float.Parse accepts both integer and decimal
                    // entries. The two-argument Vector3 leaves z at 0.
                    float x = float.Parse(json[i]["Pos"][0].ToString());
                    float y = float.Parse(json[i]["Pos"][1].ToString());
                    data.Pos = new Vector3(x, y);

                    for (int j = 0; j < json[i]["StartDescribe"].Count; j++)
                    {
                        data.StartDescribe.Add((int)json[i]["StartDescribe"][j]);
                    }
                    

                    // The length of Select drives this loop, so SelectType, SelectDescribe,
                    // Reward, RewardType and SelectIcon must each have at least as many entries,
                    // or the indexer fails for that event. The lists stay aligned, so index j
                    // means the same option in all six.
                    for (int j = 0; j < json[i]["Select"].Count; j++)
                    {
                        data.Select.Add((int)json[i]["Select"][j]);
                        data.SelectType.Add((int)json[i]["SelectType"][j]);
                        data.SelectDescribe.Add((int)json[i]["SelectDescribe"][j]);
                        data.Reward.Add((int)json[i]["Reward"][j]);
                        data.RewardType.Add((int)json[i]["RewardType"][j]);
                        data.SelectIcon.Add(json[i]["SelectIcon"][j].ToString());
                    }
                    // Builds the keys EndDescribe1 to EndDescribe3 from j and sends each key's
                    // numbers into the matching list. For j = 1, the key is EndDescribe2 and its
                    // values go to EndDescribe2.
                    for (int j = 0; j < 3; j++)
                    {
                        JsonData temp = json[i]["EndDescribe" + (j + 1).ToString()];
                        for (int k = 0; k < temp.Count; k++)
                        {
                            if (j == 0)
                            {
                                data.EndDescribe1.Add((int)temp[k]);
                            }
                            else if (j == 1)
                            {
                                data.EndDescribe2.Add((int)temp[k]);
                            }
                            else if (j == 2)
                            {
                                data.EndDescribe3.Add((int)temp[k]);
                            }
                        }
                    }

                    
                    

                    // Ids must be unique within the file, because Dictionary.Add throws on a
                    // repeated key.
                    _Data.Add(data.Id, data);
                }

                isFirstLoad = false;
            }
            
        }

        private void TempFunc(int i, EventData tempData)
        {
            if (i == 0)
            {
                tempData.Pos = new Vector3(-1.07f, 0.2f);
            }
            else if (i == 7)
            {
                tempData.Pos = new Vector3(-1.333f, -0.949f);
            }
            else if (i == 10)
            {
                tempData.Pos = new Vector3(-0.025f, -0.855f);
            }
            else if (i == 13)
            {
                tempData.Pos = new Vector3(0.222f, -0.996f);
            }
            else if (i == 16)
            {
                tempData.Pos = new Vector3(1.556f, -1.034f);
            }
            else if (i == 19)
            {
                tempData.Pos = new Vector3(2.324f, -0.452f);
            }
            else if (i == 22)
            {
                tempData.Pos = new Vector3(-1.07f, 0.2f);
            }
            else if (i == 25)
            {
                tempData.Pos = new Vector3(-1.07f, 0.2f);
            }
        }

    }
