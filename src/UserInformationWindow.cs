using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class UserInformationWindow : MonoBehaviour {

    public static UserInformationWindow instance;

    public GameObject nameFieldNotComplaint;
    public InputField nameField;
    public Dropdown ageDropDown;
    public Dropdown genderDropDown;
    [HideInInspector]
    public string name;
    [HideInInspector]
    public int age;
    [HideInInspector]
    public Gender gender;

    [HideInInspector]
    public bool informationAlreadyAvailable;

    // Use this for initialization
    void Awake(){
        instance = this;
        StatisticsManager.Intialise();
        informationAlreadyAvailable = true;
        if(StatisticsManager.NameStored(out name)){
            nameField.text = name;
        }else{
            informationAlreadyAvailable = false;
        }
        if(StatisticsManager.AgeStored(out age)){
            // Stored ages 6, 11, 16 map back to dropdown entries 1, 2, 3; entry 0 means not set.
            ageDropDown.value = (age - 1) / 5;
        }else{
            informationAlreadyAvailable = false;
        }
        if(StatisticsManager.GenderStored(out gender)){
            // Dropdown entry 0 is "not set", so the gender value is shifted by one.
            genderDropDown.value = (int)(gender) + 1;
        }else{
            informationAlreadyAvailable = false;
        }
        gameObject.SetActive(false);
    }
    
    // Update is called once per frame
    void LateUpdate(){
        Vector3 position = Camera.main.transform.position;
        // The window is kept 3 units in front of the camera along z every frame.
        position.z += 3;
        transform.position = position;
    }

    /// <summary>
    /// if information for user is available, it will request to start now, else sets the window active
    /// </summary>
    public void GameRequested(){
        if(informationAlreadyAvailable){
            StatisticsManager.UpdatePlayerInfo();
            StartGame();
        }else{
            SetWindowStatus(true);
        }
    }

    /// <summary>
    /// Tries to start game. Checks of Name field is empty, if so, enables Name Field not complaint. Other wise, Updates player info and starts game
    /// </summary>

    public void TryStartGame(){
        name = nameField.text;
        // Entry 1 gives 6, entry 2 gives 11; entry 0 gives 1, which is never stored.
        age = (ageDropDown.value - 1) * 5 + 5 + 1;
        gender = (Gender)(genderDropDown.value - 1);
        Debug.Log(age);
        // An empty name only shows the warning the first time; a second attempt goes ahead with
        // the empty name.
        if (name.Length == 0 && !nameFieldNotComplaint.activeSelf){
            nameFieldNotComplaint.SetActive(true);
        }else{
            StatisticsManager.StoreName(name);
            if(ageDropDown.value != 0){
                StatisticsManager.StoreAge(age);
            }
            if(genderDropDown.value != 0){
                StatisticsManager.StoreGender(gender);
            }
            StatisticsManager.UpdatePlayerInfo();
            StartGame();
        }
    }

    /// <summary>
    /// Starts the game
    /// </summary>
    void StartGame(){
        LevelLoader.LoadLevel(LevelLoader.LevelName.Map);
    }

    /// <summary>
    /// Sets the window status.
    /// </summary>
    /// <param name="windowStatus">If set to <c>true</c> means it will set the window active</param>
    public void SetWindowStatus(bool windowStatus){
        // When the information is already known, opening the window starts the game instead.
        if (windowStatus && informationAlreadyAvailable){
            StartGame();
        }
        gameObject.SetActive(windowStatus);
    }
}
