using UnityEngine;

public class BenchController : MonoBehaviour {

    /// <summary>
    /// Range limits only the inspector slider to -180..180; it is not enforced at runtime.
    /// </summary>
    [SerializeField]
    [Range(-180f, 180f)]
    protected float benchAngle;	//Bench angle must be in range of angles of a circle

    /// <summary>
    /// Returns the angle of the bench
    /// </summary>
    /// <returns>The bench angle.</returns>
    public float getBenchAngle() {
        return benchAngle;
    }
}
