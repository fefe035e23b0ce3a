/*
 * Keeps the card table. LoadData reads the CardsConfig JSON array from Resources into the id-keyed
 * _Data dictionary, and the rest of the game then reads cards by id and changes their Count in
 * place. Instance goes through QSingleton, so every caller shares one model and one dictionary.
 */
using System;
using UnityEngine;
using LitJson;
using QFramework;
    public class CardsModel : BaseModel<CardData>,ISingleton
{
        public static CardsModel Instance
        {
            get
            {
                return QSingleton<CardsModel>.Instance;
            } 
        }


        private bool isFirstLoad = true;
        public void OnSingletonInit()
        {
        }

        public override void LoadData()
        {
            
            // isFirstLoad makes loading happen only once. Later calls keep the existing entries, so
            // Add never sees the same ids twice.
            if (isFirstLoad)
            {
                // Resources.Load returns null when the asset is missing, and asset.text would then
                // throw before any card is added.
                TextAsset asset = UnityEngine.Resources.Load<TextAsset>("Config/CardsConfig");
                JsonData json = LitJson.JsonMapper.ToObject(asset.text);
                

                for (int i = 0; i < json.Count; i++)
                {
                    CardData cData = new CardData();
                    cData.Id = (int)json[i]["Id"];
                    cData.Type = (CardType)(int)json[i]["Type"];
                    cData.Name = json[i]["Name"].ToString();
                    cData.Icon = json[i]["Icon"].ToString();
                    cData.CardsType = (int)json[i]["Type"];
                    cData.BattleType = (int)json[i]["BattleType"];
                    cData.BattleValue = (int)json[i]["BattleValue"];

                    // Every card starts with a Count of 0, except id 99999, which starts at
                    // 999999.
                    if(cData.Id == 99999)
                    {
                        cData.Count = 999999;
                    }
                    else
                    {
                        cData.Count = 0;
                    }
                    
                    _Data.Add(cData.Id, cData);
                    
                }

                isFirstLoad = false;
            }
           
            
        }

        public void AddCount(int id)
        {
            CardData cData;
            // Unlike GetCardById, an unknown id here is treated as an error and throws.
            if(_Data.TryGetValue(id,out cData))
            {
                cData.Count += 1;
            }
            else
            {
                throw new Exception("AddCount is null id:"+id);
            }
        }



        public CardData GetCardById(int id)
        {
            CardData card;
            // TryGetValue leaves card null on a miss, so callers must check for null before
            // reading it.
            _Data.TryGetValue(id,out card);
            return card;
        }
    }
