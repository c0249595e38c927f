/*
 * Base for models, which the controller creates once per type and initializes.
 */
namespace XFramework
{
    public abstract class XModel : XObject
    {
        protected XModel()
        {
            
        }

        public virtual void Init()
        {
            
        }

    }    
}
