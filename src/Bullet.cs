/*
 * Holds a bullet's Target point, Speed and HurtValue; it has no behaviour of its own.
 */
using UnityEngine; 
 
public class Bullet : MonoBehaviour 
{
    internal Vector3 Target;
    public float Speed;
    public float HurtValue;
} 
