/*
 * Stretches its sprite to the world size, spawns text and adds WRONG_NUMBA to the effects
 * controller's current list. Every 0.2 seconds it strips protection components and the first
 * Gun-tagged child from up to five Illuminati-tagged objects, and stops their rotation. When its
 * timer, set from the animator's state length, runs out, it destroys itself, removes the list
 * entry and strips every Illuminati-tagged object.
 */
using UnityEngine;
using UnityEngine.UI;

public class WrongNumba : MonoBehaviour {
    
    private float time;

	void Start () {
        #region Scale the sprite based on the screen dimensions
        
        // Scale the sprite based on the screen dimensions
       
        Vector3 tempBounds = GetComponent<SpriteRenderer>().bounds.size;
        // Scale is world size over current sprite size; world width 10 and sprite width 2.5 give x
        // scale 4.
        float tempWidth = GameController.instance.worldSize.x / tempBounds.x;
        float tempHeight = GameController.instance.worldSize.y / tempBounds.y;
       
        // Only x and y are replaced; z keeps the GameController transform's value.
        Vector3 tempScale = GameController.instance.transform.localScale;
        tempScale.x = tempWidth;
        tempScale.y = tempHeight;
        transform.localScale = tempScale;
       
        #endregion

        // Lifetime is the length of layer 0's current state, read once.
        time = GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).length;
        // First call after 0.1 s, then every 0.2 s until this object is destroyed.
        InvokeRepeating ("OnNumba", 0.1f, 0.2f);

        //spawn text
        GameController.instance.texts.spawnText();

        GameController.instance.effects.currentMemes.Add(EffectsController.WRONG_NUMBA);
    }
	
	void Update () {
        time -= Time.deltaTime;
        if (time < 0)
        {
            // Destruction waits until the end of the frame, so the cleanup below still runs.
            Destroy(gameObject);
            GameController.instance.effects.currentMemes.Remove(EffectsController.WRONG_NUMBA);

            GameObject[] Illuminatis = GameObject.FindGameObjectsWithTag("Illuminati");

            // This final pass covers every tagged object, with no cap of five and no rotation
            // stop.
            for (int i = 0, j = Illuminatis.Length; i < j; i++)
            {
                Illuminati enemy = Illuminatis[i].GetComponent<Illuminati>();

                // If the Illuminati being hit has a protection script on them we need to destroy this on hit.
                if (enemy.protection.Length > 0)
                {
                    for (int l = enemy.protection.Length, k = 0; k < l; k++)
                    {
                        if (enemy.protection[k] != null)
                        {
                            Destroy(enemy.protection[k]);
                        }
                    }
                }

                // The break means only the first Gun-tagged direct child is removed.
                foreach (Transform child in enemy.illuminati.transform)
                {
                    if (child.CompareTag("Gun"))
                    {
                        Destroy(child.gameObject);
                        break;
                    }
                }
            }
        }
    }

    void OnNumba()
    {
        GameObject[] Illuminatis = GameObject.FindGameObjectsWithTag("Illuminati");
        int length = Illuminatis.Length;

        // With eight tagged objects, only the first five in the returned array are handled.
        if(length > 5)
        {
            length = 5;
        }

        for (int i = 0; i < length; i++)
        {
            Illuminati enemy = Illuminatis[i].GetComponent<Illuminati>();

            // If the Illuminati being hit has a protection script on them we need to destroy this on hit.
            if (enemy.protection.Length > 0)
            {
                for (int l = enemy.protection.Length, k = 0; k < l; k++)
                {
                    if(enemy.protection[k] != null)
                    {
                        Destroy(enemy.protection[k]);
                    }
                }
            }

            foreach (Transform child in enemy.illuminati.transform)
            {
                if (child.CompareTag("Gun"))
                {
                    Destroy(child.gameObject);
                    break;
                }
            }
            if(enemy.isRotating)
            {
                enemy.StopRotating();
            }
        }
    }
}
