/*
 * Exercises StationInjector at startup and logs what comes back: injection by type and by key,
 * delegated injection, live-reference delegation across repeated SetObject calls, and removal of
 * live delegates. Update can log live values every frame and, once Time.time passes one second,
 * registers TimedTestValue by type and by key for the delayed requests made in Start.
 */
using UnityEngine;

public class RunTests : MonoBehaviour
{
	public bool testUpdate;

	private void Start()
	{
		// A failed InjectorDependency1 injection is caught and logged so the remaining checks in
		// Start still run.
		try
		{
			InjectorDependency1 injectorDependency = StationInjector.the.InjectInstance<InjectorDependency1>();
			Debug.Log(injectorDependency.piTest);
			Debug.Log(injectorDependency.colorTest);
		}
		catch
		{
			Debug.Log("Injection error");
		}
		Debug.Log("Injecting test scriptable objects");
		Debug.Log(StationInjector.the.InjectInstance<InjectedScriptableObject>().testString);
		Debug.Log(StationInjector.the.InjectInstance<InjectedScriptableObject>("TestScriptableObject").testString);
		Debug.Log("Testing delegated injection");
		StationInjector.the.TryOrDelegateInjection<InjectorDependency1>(TestDelegate);
		StationInjector.the.TryOrDelegateInjection("TestArray", TestDelegetKey);
		// Update registers TimedTestValue under both its type and the "TimedTestValue" key only
		// after the first second, giving these two requests something to resolve to.
		StationInjector.the.TryOrDelegateInjection<TimedTestValue>(Test1SecondAfter);
		StationInjector.the.TryOrDelegateInjection("TimedTestValue", Test1SecondAfter);
		Debug.Log("Testing live reference injection");
		StationInjector.the.TryOrDelegateInjection<LiveReferenceTestValue>(TestLiveReferenceDelegation);
		StationInjector.the.LiveReferenceDelegation<LiveReferenceTestValue>(TestLiveReference);
		// Three separate SetObject calls each replace the LiveReferenceTestValue, giving the live
		// delegate registered just above repeated updates to react to.
		StationInjector.the.SetObject<LiveReferenceTestValue>(new LiveReferenceTestValue());
		StationInjector.the.SetObject<LiveReferenceTestValue>(new LiveReferenceTestValue());
		StationInjector.the.SetObject<LiveReferenceTestValue>(new LiveReferenceTestValue());
		Debug.Log("Testing live reference injection all removal");
		StationInjector.the.RemoveAllLiveDelegation<LiveReferenceTestValue>();
		// This call follows RemoveAllLiveDelegation, so TestLiveReference is expected to stay
		// silent here, as the next log line states.
		StationInjector.the.SetObject<LiveReferenceTestValue>(new LiveReferenceTestValue());
		Debug.Log("No logs should be done between this two lines");
	}

	private void Sarasa()
	{
	}

	public void TestDelegate(object instance)
	{
		InjectorDependency1 injectorDependency = (InjectorDependency1)instance;
		Debug.Log(injectorDependency.piTest);
		Debug.Log(injectorDependency.colorTest);
	}

	public void TestDelegetKey(object instance)
	{
		int[] testArray = (int[])instance;
		Debug.Log(testArray);
		Debug.Log(testArray[0]);
	}

	public void Test1SecondAfter(object instance)
	{
		Debug.Log(((TimedTestValue)instance).stringValue);
	}

	public void TestLiveReferenceDelegation(object instance)
	{
		LiveReferenceTestValue liveReferenceTestValue = (LiveReferenceTestValue)instance;
		Debug.Log("This is called only the first time: " + liveReferenceTestValue.stringValue);
	}

	public void TestLiveReference(object instance)
	{
		Debug.Log(((LiveReferenceTestValue)instance).stringValue);
	}

	private void Update()
	{
		if (testUpdate)
		{
			// Exceptions from missing FloatHolder or "TestArrayLive" entries are swallowed each
			// frame, so enabling testUpdate early only logs errors.
			try
			{
				Debug.Log(StationInjector.the.InjectInstance<FloatHolder>().value);
				Debug.Log(StationInjector.the.InjectInstance<float[]>("TestArrayLive"));
			}
			catch
			{
				Debug.Log("Injection error");
			}
		}
		// The HasInstance check stops this block once the type-registered value exists, so it does
		// not re-register every frame.
		if (!StationInjector.the.HasInstance<TimedTestValue>() && Time.time > 1f)
		{
			StationInjector.the.SetObject<TimedTestValue>(new TimedTestValue());
			StationInjector.the.SetObject("TimedTestValue", new TimedTestValue());
		}
	}
}
