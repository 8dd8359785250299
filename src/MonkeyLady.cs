/*
 * Runs the receptionist monkey: idle typing with a looping laptop sound, a greeting whenever a
 * patient is waiting, and a closing scene once the factory reports the day complete. After that, a
 * clickable bubble follows the monkey on screen. Clicking it sets a flag that LateUpdate turns
 * into a level change to the world map. Reset opens the door and returns to idle for a new day.
 */
using UnityEngine;
using System.Collections;

public class MonkeyLady : MonoBehaviour {

    public AudioClip laptopTypingSound;

    public GameObject monkey;
    public GameObject door;

    public Texture2D endDayBubble;

    Animation monkeyAnim;
    Animation doorAnim;

    bool greeting;
    bool dayCompleted;
    bool end;

    AudioSource laptopSound;

    Rect buttonRect = new Rect();       //relative position of "nice work" button

    void Start () {

        monkeyAnim = monkey.GetComponentInChildren<Animation>();
        doorAnim = door.GetComponentInChildren<Animation>();

        //add laptop sound
        laptopSound = gameObject.AddComponent<AudioSource>();
        laptopSound.clip = laptopTypingSound;
        laptopSound.playOnAwake=false;
        laptopSound.loop=true;
        // The sound is created paused; Reset, called just after, starts it.
        laptopSound.Pause();

        //init
        Reset();

    }


    //called from AnimalFactory after resetting animal states for new day
    public void Reset(){

        dayCompleted = false;
        greeting = false;

        // Clearing dayCompleted lets Update poll IsDayCompleted again.
        monkeyAnim.Play("idle01");
        laptopSound.Play();

        doorAnim.Play("open");
        SoundPlayer.Instance.Play(ESound.OpenDoorWood, transform.position);

    }


    void Update () {

        if(dayCompleted){

            //update "nice work" button position
            Vector3 p = Camera.main.WorldToViewportPoint(monkey.transform.position );

            // Scales the bubble relative to an 800-pixel reference width, halved. At 1600 pixels
            // the scale is 1, so a 200-pixel bubble stays 200 wide.
            float scale = Screen.width/800f * 0.5f;
            buttonRect.width=Mathf.Floor( endDayBubble.width * scale);
            buttonRect.height=Mathf.Floor( endDayBubble.height * scale);

            buttonRect.x=Mathf.Floor( p.x*Screen.width - (buttonRect.width*0.3f) );  //position: button to left to monkey
            // GUI y runs from the top, so the viewport y is flipped and lifted by one and a half
            // button heights.
            buttonRect.y=Mathf.Floor( Screen.height - (p.y*Screen.height + buttonRect.height*1.5f) );   // button above monkeys head


        }else{

            // Checked every frame until it turns true. From then on Update only moves the button,
            // until Reset clears it.
            dayCompleted = Managers.animalFactory.IsDayCompleted();

            if(dayCompleted){
                Debug.Log ("monkey: day completed");
                monkeyAnim.CrossFade("idle_close", 0.3f);
                doorAnim.Play("close");

                SoundPlayer.Instance.Play(ESound.OpenDoorWood, transform.position);
                SoundPlayer.Instance.Play(ESound.MonkeyDayDone, transform.position);

                return;
            }

            // The greeting flag stays set while the coroutine runs, so a waiting patient does not
            // start it again each frame.
            if(!greeting){
                AnimalData[] all = Game.GetSaveData().animalData;
                for(int i=0; i<all.Length; i++){
                    if(all[i].illnessData.state==TreatmentState.Waiting){

                        StartCoroutine(Greeting());

                        break;
                    }
                }
            }

        }

    }



    void OnGUI(){
        if(dayCompleted){
            if(GUI.Button(buttonRect, endDayBubble, new GUIStyle() )){
                //close and finish day
                end=true;
            }
        }
    }


    //calls Game.ChangeLevel in LateUpdate because it is called from OnGUI
    void LateUpdate(){
        if(end){
            end=false;
            Debug.Log("go back to start screen");
            enabled=false;
            Game.ChangeLevel(Game.levelWorldMap);
        }

    }


    /// <summary>
    /// Cross-fades to the greeting clip and waits its length minus the fade. It then fades back to
    /// idle and resumes the laptop before allowing another greeting.
    /// </summary>
    IEnumerator Greeting(){

        float fadeTime = 0.2f;

        Debug.Log ("monkey: greeting");

        greeting=true;

        //stop laptop / activate greeting
        laptopSound.Pause();

        monkeyAnim.Blend("idle01", 0, fadeTime);
        monkeyAnim.Blend("greeting", 1, fadeTime);
        yield return new WaitForSeconds(monkeyAnim["greeting"].length-fadeTime);

        //restart laptop / activate idle
        monkeyAnim.Blend("idle01", 1, fadeTime);
        monkeyAnim.Blend("greeting", 0, fadeTime);
        laptopSound.Play();
        yield return new WaitForSeconds(fadeTime);

        greeting=false;

    }


}
