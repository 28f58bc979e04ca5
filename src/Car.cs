/*
 * Holds a car's shop data and upgradeable features, and pushes them into the RCC controller on the
 * same object. Each Feature converts to an int equal to startValue plus level. UpdateRCC
 * multiplies that int by a fixed step for each stat.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(RCCCarControllerV2))]
public class Car : MonoBehaviour{
    
    const float SPEED_STEP = 30;
    const float TORQUE_STEP = 500;
    const float BRAKE_STEP = 400;
    const float STEER_STEP = 15;

    [System.Serializable]
    public struct Feature
    {
        public int startValue;
        public int limitValue;
        public int level;
        public int upgradePrice
        {
            get
            {
                // The price is keyed on the feature's current value, not on level alone. For
                // example, startValue 2 with level 1 gives value 3 and a price of 125, and any
                // value outside 1 to 9 gives 0.
                switch ((int)this)
                {
                    case 1: return 75;
                    case 2: return 100;
                    case 3: return 125;
                    case 4: return 150;
                    case 5: return 200;
                    case 6: return 250;
                    case 7: return 300;
                    case 8: return 400;
                    case 9: return 500;
                    default: return 0;
                }
            }
        }
        // Преобразователь к int
        public static implicit operator int(Feature feature)
        {
            return feature.startValue + feature.level;
        }
    };
    public string nameInShop = "Unnamed";
    public Feature speed;
    public Feature steering;
    public Feature brake;
    public Feature prestige;
    public int price;

    RCCCarControllerV2 rcc;

    void Start()
    {
        rcc=GetComponent<RCCCarControllerV2>();
        UpdateRCC();
    }

    public void UpdateRCC()
    {
        // Speed drives both max speed and torque: a speed value of 4 yields max speed 120 and
        // torque 2000. Start applies these values only once, so call this again after a feature
        // changes.
        rcc.maxspeed =    SPEED_STEP * speed;
        rcc.engineTorque = TORQUE_STEP * speed;
        rcc.brake =       BRAKE_STEP * brake;
        rcc.highspeedsteerAngleAtspeed = STEER_STEP * steering;
    }
}
