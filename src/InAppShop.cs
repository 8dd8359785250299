using UnityEngine;

/// <summary>
/// Handles opening the shop and watching connection state 
/// </summary>
public class InAppShop : MonoBehaviour
{
    ItemStore itemStore;

    /// <summary>
    /// Starts as online, so an offline store is reported on the first Update.
    /// </summary>
    bool lastOnline = true;

    void Awake()
    {
        itemStore = FindObjectOfType<ItemStore>();
    }

    public static void OpenShop()
    {
        Debug.Log("opening shop...");

        var movieInst = HospitalMovie.GetInstance();
        if (movieInst != null)
        {
            //initialize the UI that holds the shop - open the data-shop
            movieInst.UpdateInAppData();
            movieInst.ShowInAppShop();

            //immeadtiately update ui with connection state
            var store = FindObjectOfType<ItemStore>();
            // Pushes the current connection state at once; Update only reports changes.
            movieInst.OnInternetChanged(store.isOnline);
        }
    }

    void Update()
    {
        if (itemStore.isOnline != lastOnline)
        {
            lastOnline = itemStore.isOnline;
            if (HospitalMovie.GetInstance() != null)
            {
                HospitalMovie.GetInstance().OnInternetChanged(itemStore.isOnline);
            }
        }
    }
}
