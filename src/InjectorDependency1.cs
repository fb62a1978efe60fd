using UnityEngine;

public class InjectorDependency1 : MonoBehaviour
{

    public float piTest = 3.14f;
    public Color colorTest = Color.red;

    void Start()
    {
        // Registered in Start, so lookups made before this runs do not find this instance.
        StationInjector.the.SetObject<InjectorDependency1>(this);

        // On start set an array with a value type
        StationInjector.the.SetObject("TestArray", new int[3] { 1, 2, 3 });
    }

    void Update()
    {
        // Once per frame update a class and a value type
        StationInjector.the.SetObject<FloatHolder>(new FloatHolder(Time.time));
        // A new holder and a new array are created every frame, so readers get the latest frame's
        // values.
        StationInjector.the.SetObject("TestArrayLive", new float[3] { Time.time, Time.time * 2, Time.time * 3 });
    }
}
