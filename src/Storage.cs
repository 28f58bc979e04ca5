using UnityEngine;

public class Storage : MonoBehaviour
{
    #region singleton
    static Storage instance;
    public static Storage Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<Storage>();

            return instance;
        }
    }
    #endregion

    // full width of a shop stat bar (10 steps)
    public float maxBarWidth;
}
