/*
 * Runs the vehicle selection screen. The left and right buttons cycle activeObjectIdx through
 * vehicleList. Every frame, Update refreshes the earnings text, the arrow buttons and the lock
 * state, and moves the main camera onto the shown vehicle. Money and ownership live in
 * PlayerPrefs: TotalEarning holds the balance, and Vehicle1 to Vehicle5 become 1 once owned. Next
 * either opens a purchase dialog for a locked vehicle or stores the choice and moves on, while the
 * check flag fills the loading bar during the delayed coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class VehicleSelection : MonoBehaviour
{

    public GameObject maincam, vehicelcam;
    public AudioClip click, SettingsClick;
    public Text totalEarningTxt, vehiclepricetxt;
    public Vector3 cameraOffset;
    public GameObject lockedImage;
    /// <summary>
    /// Index shared by vehicleList, vehicles and vehicleprice, which must line up. Vehicle2Price to
    /// Vehicle5Price are the costs checked for indices 1 to 4.
    /// </summary>
    public int activeObjectIdx, Vehicle2Price, Vehicle3Price, Vehicle4Price, Vehicle5Price;
    public GameObject rightButton, leftButton;
    public GameObject[] vehicleList, vehicles;
    public int[] vehicleprice;
    public GameObject unlockDialog, insuficientCash ;
    public GameObject vehcicleselectionPanel, vehicleSelectionScript;
    public GameObject mainMenuPanel, mainMenuScript;
    public GameObject LevelSelectionScript, LevelSelectionPanel;
    public GameObject loading;
    public GameObject buyBtn, backbutton;
    Camera mainCamera;
    /// <summary>
    /// setLocks sets this every frame when the shown vehicle is unowned. NextBtnFun uses it to
    /// choose between the dialogs and moving on.
    /// </summary>
    bool isLocked = false;
    int i;
    public GameObject rewardedfailed, rewardedsucceded;
    public static VehicleSelection instance;
    public Slider loadingbar;
    /// <summary>
    /// While true, Update raises loadingbar by one each frame. The coroutines set it back to false
    /// and reset the bar to 0.
    /// </summary>
    public bool check;
    public GameObject unlockAll,purchaseComplete;
    void Awake()
    {
        instance = this;
        // Cached once here; Update moves and turns this camera.
        mainCamera = Camera.main;

    }

    public void PurchasingDone()
    {
        purchaseComplete.SetActive(false);
        unlockAll.SetActive(false);
    }
    private void playClickSound()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(click);
    }

    private void SettingsClickSound()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(SettingsClick);
    }

    private void OnEnable()
    {
        // Enabling the screen shows the current vehicle and stores Vehicle1 as 1, so index 0 never
        // reads as locked afterwards. A stored Purchase value of 1 hides unlockAll.
        vehicleList[activeObjectIdx].SetActive(true);
        totalEarningTxt.text = " $ " + PlayerPrefs.GetInt("TotalEarning");
        if(PlayerPrefs.GetInt("Purchase") == 1)
        {
            unlockAll.SetActive(false);
        }
        
        isLocked = false;
        PlayerPrefs.SetInt("Vehicle1", 1);
        PlayerPrefs.SetInt("texture", activeObjectIdx);
    }

    private void OnDisable()
    {

        
    }
    void Update()
    {
        if(check)
        {
            // Grows by one per frame, so fill speed depends on frame rate and on the slider's
            // maximum.
            loadingbar.value = loadingbar.value + 1;
        }
        
            totalEarningTxt.text = PlayerPrefs.GetInt("TotalEarning").ToString() + "$";
            // Runs every frame, so the arrows and lock state follow activeObjectIdx and any
            // ownership change written to PlayerPrefs.
            setLeftRightButtons(activeObjectIdx, 0, vehicleList.Length - 1);
            setLocks();
            // The goal is the vehicle position, pulled back 0.4 units along the camera's own
            // forward axis, plus cameraOffset. It is eased at 5 times deltaTime, while the
            // rotation is copied outright.
            mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, vehicleList[activeObjectIdx].transform.position + -mainCamera.transform.forward * 0.4f + cameraOffset, Time.deltaTime * 5);
            mainCamera.transform.rotation = vehicleList[activeObjectIdx].transform.rotation;

    }

    //Function for left button
    public void LeftFun()
    {
        SettingsClickSound();
        // Wraps below zero to the last index, so with five vehicles, going left from 0 gives 4.
        activeObjectIdx--;
        if (activeObjectIdx < 0)
        {
            activeObjectIdx = vehicleList.Length - 1;
        }
        // Hides every entry in both parallel arrays first, so only the chosen model stays visible.
        setAllGameObjectFalse(vehicleList);
        setGameObjectActive(vehicleList, activeObjectIdx);
        vehiclepricetxt.text = vehicleprice[activeObjectIdx].ToString()+"$";
    }


    //Function for right button
    public void RightFun()
    {
        Debug.Log(activeObjectIdx);
        SettingsClickSound();
        activeObjectIdx++;
        if (activeObjectIdx >= vehicleList.Length)
        {
            activeObjectIdx = 0;
        }
        setAllGameObjectFalse(vehicleList);
        setGameObjectActive(vehicleList, activeObjectIdx);
        vehiclepricetxt.text = vehicleprice[activeObjectIdx].ToString()+"$";
    }
    //Set Active left and right buttons
    void setLeftRightButtons(int number, int min, int max)
    {
        // With min 0 and max 4, index 2 shows both arrows, 0 hides left and 4 hides right. If min
        // equals max, both later checks run and the max case wins, leaving only left shown.
        if (number != min && number != max)
        {
            //Left and Right Button Active
            rightButton.SetActive(true);
            leftButton.SetActive(true);
        }
        if (number == min)
        {
            leftButton.SetActive(false);
            rightButton.SetActive(true);
        }
        if (number == max)
        {
            rightButton.SetActive(false);
            leftButton.SetActive(true);
        }
    }

    public void showAd()
    {
        playClickSound();
    }


    //Award player 100 coins after watching ads
    public void GiveReward()
    {
        // Adds 100 to the stored balance; Update shows the new total on the next frame.
        PlayerPrefs.SetInt("TotalEarning", PlayerPrefs.GetInt("TotalEarning") + 100);
    }
    //Check for enough amount of coins to unlock vehicle
    //Show dialogs
    void showDialogs()
    {
        // For indices 1 to 4, the unlock dialog appears only when the balance covers that
        // vehicle's price and its flag is still 0. Index 0 and anything above 4 show the
        // insufficient-cash dialog.
        if (activeObjectIdx == 1)
        {
            if(PlayerPrefs.GetInt("TotalEarning") >= Vehicle2Price && PlayerPrefs.GetInt("Vehicle2") == 0)
            {
                unlockDialog.SetActive(true);
            }
            else
            {
                insuficientCash.SetActive(true);
            }
        }
        else if (activeObjectIdx == 2)
        {
            if(PlayerPrefs.GetInt("TotalEarning") >= Vehicle3Price && PlayerPrefs.GetInt("Vehicle3") == 0)
            {
                unlockDialog.SetActive(true);
            }
            else
            {
                insuficientCash.SetActive(true);
            }
        }
        else if (activeObjectIdx == 3)
        {
            if (PlayerPrefs.GetInt("TotalEarning") >= Vehicle4Price && PlayerPrefs.GetInt("Vehicle4") == 0)
            {
                unlockDialog.SetActive(true);
            }
            else
            {
                insuficientCash.SetActive(true);
            }
        }
        else if (activeObjectIdx == 4)
        {
            if (PlayerPrefs.GetInt("TotalEarning") >=Vehicle5Price && PlayerPrefs.GetInt("Vehicle5") == 0)
            {
                unlockDialog.SetActive(true);
            }
            else
            {
                insuficientCash.SetActive(true);
            }
        }
        else
        {
            insuficientCash.SetActive(true);
        }
    }

    void unlockFunction()
    { 
        // Deducts the price and sets the owned flag only when the balance is enough; otherwise
        // nothing changes. A balance of 500 and Vehicle2Price of 300 leaves 200 with Vehicle2 set
        // to 1.
        if (activeObjectIdx == 1)
        {
            if(PlayerPrefs.GetInt("TotalEarning") >=Vehicle2Price )
            {
                PlayerPrefs.SetInt("TotalEarning", PlayerPrefs.GetInt("TotalEarning") - Vehicle2Price);
                PlayerPrefs.SetInt("Vehicle2", 1);
                buyBtn.SetActive(false);
                isLocked = true;
            }
        }
        else if (activeObjectIdx == 2)
        {
            if(PlayerPrefs.GetInt("TotalEarning") >= Vehicle3Price)
            {
                PlayerPrefs.SetInt("TotalEarning", PlayerPrefs.GetInt("TotalEarning") - Vehicle3Price);
                PlayerPrefs.SetInt("Vehicle3", 1);
                buyBtn.SetActive(false);
                isLocked = true;
            }
        }
        else if (activeObjectIdx == 3)
        {
            if (PlayerPrefs.GetInt("TotalEarning") >= Vehicle4Price)
            {
                PlayerPrefs.SetInt("TotalEarning", PlayerPrefs.GetInt("TotalEarning") - Vehicle4Price);
                PlayerPrefs.SetInt("Vehicle4", 1);
                buyBtn.SetActive(false);
                isLocked = true;
            }
        }
        else if (activeObjectIdx == 4)
        {
            if (PlayerPrefs.GetInt("TotalEarning") >= Vehicle5Price)
            {
                PlayerPrefs.SetInt("TotalEarning", PlayerPrefs.GetInt("TotalEarning") - Vehicle5Price);
                PlayerPrefs.SetInt("Vehicle5", 1);
                isLocked = true;
            }
        }
    }

    void setLocks()
    {
        // Starts from an unlocked, hidden state. At most one check below can match, since each
        // tests a different index.
        buyBtn.SetActive(false);
        lockedImage.SetActive(false);
        isLocked = false;
        if (activeObjectIdx == 0 && PlayerPrefs.GetInt("Vehicle1") == 0)
        {
            buyBtn.SetActive(true);
            lockedImage.SetActive(true);
            isLocked = true;
        }
        if (activeObjectIdx == 1 && PlayerPrefs.GetInt("Vehicle2") == 0)
        {
            buyBtn.SetActive(true);
            lockedImage.SetActive(true);
            isLocked = true;
        }
        if (activeObjectIdx == 2 && PlayerPrefs.GetInt("Vehicle3") == 0)
        {
            buyBtn.SetActive(true);
            lockedImage.SetActive(true);
            isLocked = true;
        }
        if (activeObjectIdx == 3 && PlayerPrefs.GetInt("Vehicle4") == 0)
        {
            buyBtn.SetActive(true);
            lockedImage.SetActive(true);
            isLocked = true;
        }
        if (activeObjectIdx == 4 && PlayerPrefs.GetInt("Vehicle5") == 0)
        {
            buyBtn.SetActive(true);
            lockedImage.SetActive(true);
            isLocked = true;
        }
    }

    void setAllGameObjectFalse(GameObject[] mlist)
    {
        // Uses the same i for vehicles, so vehicles must be at least as long as mlist.
        for (int i = 0; i < mlist.Length; i++)
        {
            mlist[i].gameObject.SetActive(false);
            vehicles[i].SetActive(false);
        }

    }


    void setGameObjectActive(GameObject[] mlist, int n)
    {
        mlist[n].gameObject.SetActive(true);
        vehicles[n].SetActive(true);
    }

    public void BackButtonFun()
    {
        playClickSound();
        // Shows the loading overlay and starts the bar before the one-second return to the main
        // menu.
        loading.SetActive(true);
        check = true;
        StartCoroutine(waitforback());
    }

    public void CashOKBtnFun()
    {
        playClickSound();
        insuficientCash.SetActive(false);
    }



    public void UnlockYesFun()
    {
        playClickSound();
        unlockFunction();
        totalEarningTxt.text =" " + PlayerPrefs.GetInt("TotalEarning").ToString() + " $";
        unlockDialog.SetActive(false);
    }

    public void UnlockNoBtn()
    {
        playClickSound();
        unlockDialog.SetActive(false);
    }
    public void NextBtnFun()
    {
        playClickSound();
        // isLocked comes from the last setLocks run in Update, so it matches the vehicle currently
        // shown.
        if (isLocked)
        {
            showDialogs();
        }
        else
        {
            vehicleList[activeObjectIdx].SetActive(false);
            LevelSelectionScript.SetActive(true);
            LevelSelectionPanel.SetActive(true);
            loading.SetActive(true);
            check = true;
            StartCoroutine(waitforNextPanel());
        }
    }
    /// <summary>
    /// After one second, starts loading the Main Menu scene asynchronously. Meanwhile it swaps
    /// cameras and panels back to the main menu and resets the loading bar and check.
    /// </summary>
    IEnumerator waitforback()
    {
      
        yield return new WaitForSeconds(1f);
        SceneManager.LoadSceneAsync("Main Menu");
        maincam.SetActive(true);
        vehicelcam.SetActive(false);
        vehcicleselectionPanel.SetActive(false);
        mainMenuScript.SetActive(true);
        vehicleSelectionScript.SetActive(false);
        mainMenuPanel.SetActive(true);
        loading.SetActive(false);
        loadingbar.value = 0;
        check = false;
        StopCoroutine(waitforback());
       
    }
    IEnumerator waitforNext()
    {
        yield return new WaitForSeconds(4f);
        loading.SetActive(false);
        PlayerPrefs.SetInt("Vehicle", (activeObjectIdx + 1));
        PlayerPrefs.SetInt("texture", activeObjectIdx);
        SceneManager.LoadSceneAsync("Level Selection");
        mainMenuScript.SetActive(false);
        vehicleSelectionScript.SetActive(false);
        StopCoroutine(waitforNext());
    }
    /// <summary>
    /// After one second, saves the choice and hides this screen. NextBtnFun already enabled the
    /// level selection objects.
    /// </summary>
    IEnumerator waitforNextPanel()
    {
        yield return new WaitForSeconds(1f);
        // Vehicle is stored one-based and texture zero-based, so index 2 saves Vehicle 3 and
        // texture 2.
        PlayerPrefs.SetInt("Vehicle", (activeObjectIdx + 1));
        PlayerPrefs.SetInt("texture", activeObjectIdx);
        vehicleSelectionScript.SetActive(false);
        vehcicleselectionPanel.SetActive(false);
        loading.SetActive(false);
        check = false;
        loadingbar.value = 0;
        StopCoroutine(waitforNextPanel());
    }

    public void rewardedSuccessOkbtn()
    {
        playClickSound();
        rewardedsucceded.SetActive(false);
    }
    public void rewardedFailedOkbtn()
    {
        playClickSound();
        rewardedfailed.SetActive(false);
    }
}
