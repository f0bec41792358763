/*
 * Cycles four animal objects so one is visible at a time, then freezes on a chosen one. show()
 * fills any unassigned animal from same-named children and starts flashing. Update then advances
 * the shown animal every half second in the order Lion, Monkey, Panda, Rabbit. setResult stops the
 * flashing and leaves a single animal shown. The T and Y keys call show and setResult with a
 * random index.
 */
using UnityEngine;

public class All_sameAnimal : MonoBehaviour {

    public GameObject Lion;
    public GameObject Monkey;
    public GameObject Panda;
    public GameObject Rabbit;

    /// <summary>
    /// Seconds between flash steps; fCurTime gathers frame time until it passes this value.
    /// </summary>
    float fAnimTime = 0.5f;
    bool flash;
    float fCurTime = 0;
    int _nShineIndex;
    void Update()
    {
        if (flash)
        {
            fCurTime += Time.deltaTime;
            if (fCurTime > fAnimTime)
            {
                fCurTime = 0;

                _nShineIndex++;
               

                int index;

                // show resets the index to 0, so the first step, 0.5 s later, raises it to 1 and
                // Monkey lights first; Lion returns on the fourth step.
                index = _nShineIndex % 4;


                Lion.SetActive(false);
                Monkey.SetActive(false);
                Panda.SetActive(false);
                Rabbit.SetActive(false);
                if (index == 0)
                {
                    Lion.SetActive(true);
                }
                else if (index == 1)
                {
                    Monkey.SetActive(true);
                }
                else if (index == 2)
                {
                    Panda.SetActive(true);
                }
                else
                {
                    Rabbit.SetActive(true);
                }
            }
        }

        if (Input.GetKeyDown(KeyCode.T))
        {
            show();
        }
        if (Input.GetKeyDown(KeyCode.Y))
        {
            // Random.Range with int bounds excludes the upper bound, so this gives 0 to 3.
            setResult(Random.Range(0, 4));
            
        }
    }

    public void init()
    {
        if (Lion == null)
        {
            Lion = gameObject.transform.FindChild("Lion").gameObject;
        }
        if (Monkey == null)
        {
            Monkey = gameObject.transform.FindChild("Monkey").gameObject;

        }
        if (Panda == null)
        {
            Panda = gameObject.transform.FindChild("Panda").gameObject;
        }
        if (Rabbit == null)
        {
            Rabbit = gameObject.transform.FindChild("Rabbit").gameObject;
        }

    }
    public void show()
    {
        
        init();
        flash = true;
        _nShineIndex = 0;
    }

    public void setResult(int index)
    {
        flash = false;

        Lion.SetActive(false);
        Monkey.SetActive(false);
        Panda.SetActive(false);
        Rabbit.SetActive(false);
        // This mapping runs the other way from the flashing order: 0 shows Rabbit, and 3 or any
        // other value shows Lion.
        if (index == 0)
        {
            Rabbit.SetActive(true);
        }
        else if (index == 1)
        {
            Monkey.SetActive(true);
        }
        else if (index == 2)
        {
           Panda.SetActive(true);
        }
        else
        {
            Lion.SetActive(true);
        }

       
    }
}
