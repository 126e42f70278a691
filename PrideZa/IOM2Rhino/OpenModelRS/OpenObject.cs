namespace PrideZa.IOM2Rhino.OpenModelRS
{
    /// <summary>
    /// Light base for parts of a model object that are not model objects of their own, such as the
    /// bars and stirrups of a reinforced section.
    /// </summary>
    public abstract class OpenObject<T> where T : class
    {
        protected T _iomObject;

        protected OpenObject()
        {
        }
    }
}
