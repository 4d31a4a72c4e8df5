/*
 * Counts LiveTime down by frame time and destroys the whole game object once it reaches zero or
 * below.
 */
using UnityEngine; 
 
public class Buff : MonoBehaviour 
{ 
    public int Level;
    public float LiveTime;
    public void Update() { 
        LiveTime -= Time.deltaTime;
        if (LiveTime <= 0) { 
            Destroy(gameObject); 
        } 
    } 
} 
