using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadScene : MonoBehaviour
{
    public int sceneNumber;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnButtonPress() //for start button
    {
        CrystalTracker.crystals = 5;
        Key.respawnPoint = new Vector2(0, -2);
        Key.sceneNumber = 1;
        PlayerHealth.health = 5;
        Door.keysCollected = 0;
        Key.keysDestroyed = new bool[3];
        Door.canTeleport = false;
        Door.currentDoorPos = new Vector3(0, -2, 0);
        Timer.time = Timer.initialTime;
        SceneManager.LoadScene(sceneNumber);
    }
}
