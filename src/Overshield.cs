/*
 * Runs a timed shield whose timing lives in static fields, so Add and Bomb can be called without
 * an instance while Update on the active object consumes them. Add extends a shared deadline and
 * Update counts down to it. Four seconds before expiry a one-time bomb animation grows, then
 * shrinks, the Plane child. When the deadline passes the object deactivates itself and aliveTime
 * returns to -1.
 */
using UnityEngine;

public class Overshield : MonoBehaviour
{
    /// <summary>
    /// -1 marks no active shield for both aliveTime and leftTime.
    /// </summary>
    public static float aliveTime = -1f;
    public static float leftTime = -1f;
    private static float deadline = 0f; //盾生存截止日期

    /// <summary>
    /// Resets all static timing so a new session starts without a shield.
    /// </summary>
    public static void StaticInit()
    {
        aliveTime = -1f;
        leftTime = -1f;
        deadline = 0f;
        startTime = 0f;
    }
    /// <summary>
    /// 给当前Overshield增加存活时间
    /// </summary>
    /// <param name="lifeTime">Life time.</param>
    public static void Add(float lifeTime)
    {
        // The deadline only moves later; with deadline 20 at time 10, Add(5) keeps 20 and leftTime
        // becomes 10.
        float newDeadline = Time.time + lifeTime;
        if (newDeadline > deadline)
        {
            deadline = newDeadline;
        }
        startTime = Time.time;
        leftTime = deadline - Time.time;
        aliveTime = 0;

        hasBombed = false;
        isBombing = false;
    }

    void Update()
    {
        print(transform.rotation);
        if (isBombing)
        {
            //如果正在播爆炸动画，改爆炸动画
            if (isZoomIn) //如果光球变大
            {
                transform.localRotation = Quaternion.Euler(Vector3.zero);
                transform.FindChild("Plane").localScale += Vector3.one * Time.deltaTime * 2;
                if (transform.FindChild("Plane").localScale.x > 0.5f)
                {
                    isZoomIn = false;
                }
            }
            else  //如果光球变小 
            {
                transform.localRotation = Quaternion.Euler(Vector3.zero);
                transform.FindChild("Plane").localScale -= Vector3.one * Time.deltaTime * 2;
                if (transform.FindChild("Plane").localScale.x <= 0.07f)
                {
                    // Zeroing the deadline makes leftTime negative below, which deactivates the
                    // object.
                    deadline = 0;
                   
                }
            }
        }
        leftTime = deadline - Time.time;
        if (leftTime < 0)
        {
            isBombing = false;
            aliveTime = -1f;

            gameObject.SetActive(false);
        }
        else
        {
            aliveTime = Time.time - startTime;
            transform.Rotate(0, 500 * Time.deltaTime, 0);

            // Starts the grow-then-shrink animation once per Add when under four seconds remain.
            if (leftTime < 4 && !hasBombed)
            {
                isBombing = true;
                isZoomIn = true;
                hasBombed = true;
            }
        }
    }

    /// <summary>
    /// Only sets the flag; the zoom direction stays what this instance last had.
    /// </summary>
    public static void Bomb()
    {
        isBombing = true;
    }

    private static float startTime; //开始时间
    private static bool hasBombed;
    private static bool isBombing;
    private bool isZoomIn = true;
}
