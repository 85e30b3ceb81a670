/*
 * Removes dirt pieces from the end of the dirt array toward index 0, one per point of cleaning
 * power per hit, and asks the object tagged Loader to advance once the last piece is gone.
 */
using UnityEngine;

public class DirtyBoi: MonoBehaviour
{
    public Dirt[] dirt;
    private int currentDirt;

    void Awake()
    {
        currentDirt = dirt.Length - 1;
    }

    public void Hit(int cleaningPower)
    {
        int currentPower = 0;
        // Null slots are skipped without spending power, so power 2 on [a, null, b] destroys b,
        // steps past the null to a, destroys a and ends the level.
        while(currentPower < cleaningPower)
        {
            if(currentDirt < 0)
            {
                break;
            }
            if(dirt[currentDirt] == null)
            {
                currentDirt -= 1;
                continue;
            }
            else
            {
                Destroy(dirt[currentDirt].gameObject);
                currentDirt -= 1;
                while(currentDirt >= 0 && dirt[currentDirt] == null)
                {
                    currentDirt -= 1;
                }

                // Removing the last live piece ends the level straight away, even if power is left
                // over.
                if (currentDirt < 0)
                {
                    TriggerEnd();
                    break;
                }
                currentPower += 1;
            }
        }
    }

    private void TriggerEnd()
    {
        GameObject.FindWithTag("Loader").GetComponent<Loader>().LoadNext();
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
