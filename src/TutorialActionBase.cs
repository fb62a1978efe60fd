/// <summary>
/// Base for a tutorial step that wraps its TutorialAction data. Subclasses override Start and
/// Update, and ActionComplete reports the completion flag, which ForceComplete sets to true.
/// </summary>
public abstract class TutorialActionBase
{
    protected bool hasStarted;
    protected bool isCompleted;

    public TutorialAction Data
    {
        get;
        private set;
    }

    public TutorialActionBase(TutorialAction data)
    {
        this.Data = data;
    }

    public virtual void Start()
    {
        hasStarted = true;
    }

    public virtual void Update()
    {
    }

    public bool ActionComplete
    {
        get { return isCompleted; }
    }

    public void ForceComplete()
    {
        isCompleted = true;
    }

}
