/*
 * Spins its object around z each frame in one of four modes chosen by RotateIndex: steady, eased
 * speed changes, pulsing, or swinging back and forth. SceneController sets RotateIndex, resets
 * time and calls StartValue for each level. Update then runs the matching mode, turning speed × 50
 * degrees per second.
 */
using UnityEngine;

public class TargetRotate : MonoBehaviour
{
    private float rotateSeed;

    [HideInInspector] public float direct;

    //different rotate
    //time change dirct
    public bool isChangeRorate = false;
    public float timeChange;

    public float time = 0;

    [SerializeField]
    private float NormalSpeed;
    [SerializeField]
    private float lowSpeed;
    private float lowTime = 0;

    public int RotateIndex = 0;

    //deffrent Rotate
    [HideInInspector]
    public float T = 8;
    [HideInInspector]
    public float vCurrent = 2, Vmax = 2, Vmin = 1, Tdirect = 2, vDirect = 2;
    [HideInInspector]
    private bool firstCycle = true;
    private float p, speed;

    private void Start()
    {
        rotateSeed = UnityEngine.Random.Range(1.5f, 2.2f);
        int r = UnityEngine.Random.Range(0, 2);
        if (r == 0)
        {
            direct = 1;
        }
        else
        {
            direct = -1;
        }
    }
    public void StartValue(float t , float vmax , float vmin)
    {
        // Re-rolls the steady speed (2 to 3) and the direction, then sets the period and bounds
        // used by the other modes; vCurrent is left unchanged.
        rotateSeed = UnityEngine.Random.Range(2f, 3f);
        int r = UnityEngine.Random.Range(0, 2);
        if (r == 0)
        {
            direct = 1;
        }
        else
        {
            direct = -1;
        }
        T = t;
        Vmax = vmax;
        Vmin = vmin;
    }
    private void Update()
    {
        RatateCase(RotateIndex);
    }

    private void RatateCase(int index)
    {
        // Unknown indices fall back to the steady mode.
        switch (index)
        {
            case 0:
                Rotate1();
                break;
            case 1:
                Rotate2();
                break;
            case 2:
                Rotate3();
                break;
            case 3:
                Rotate4();
                break;
            default:
                Rotate1();
                break;

        }
    }

    private void Rotate1()
    {
        // Only this mode applies direct: with rotateSeed 2 and direct -1, the object turns at -100
        // degrees per second.
        transform.Rotate(new Vector3(0, 0, rotateSeed* direct* Time.deltaTime *50));
    }


    private void Rotate2()
    {
        time += Time.deltaTime;
        // This mode always works on an 8-second cycle, whatever StartValue set.
        T = 8;
        if (time > T)
        {
            time = 0;
            // Every 8 s a new target speed between Vmin and Vmax is drawn; the first cycle keeps
            // vCurrent.
            vDirect = UnityEngine.Random.Range(Vmin, Vmax);
            firstCycle = false;
        }
        if (time < Tdirect)
        {
            if (firstCycle)
            {
                speed = vCurrent;
            }
            else
            {
                // Eases from the old speed to the new one over Tdirect seconds along a quarter
                // sine wave.
                speed = vCurrent + (vDirect - vCurrent) * Mathf.Sin(time * Mathf.PI / (2 * Tdirect));
            }

        }
        else
        {
            speed = vDirect;
            vCurrent = vDirect;
        }
        transform.Rotate(new Vector3(0, 0, speed * Time.deltaTime * 50));
    }

    private void Rotate3()
    {
        time += Time.deltaTime;
        // Squaring the cosine keeps speed between 0 and vCurrent, so the target slows to a stop
        // twice per T and never reverses.
        speed = vCurrent * Mathf.Pow((Mathf.Cos(time * 2 * Mathf.PI / T)), 2);
        transform.Rotate(new Vector3(0, 0, speed * Time.deltaTime * 50));
    }
    private void Rotate4()
    {
        time += Time.deltaTime;
        // A plain cosine changes sign, so the target swings back and forth: with T = 16 it
        // reverses at 4 s and 12 s.
        speed = vCurrent * Mathf.Cos(time * 2 * Mathf.PI / T);
        transform.Rotate(new Vector3(0, 0, speed * Time.deltaTime * 50));
        
    }
}
