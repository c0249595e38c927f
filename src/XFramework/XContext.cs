/*
 * Named message for opening a view, built only through Create with an optional XBundle of data;
 * XUIContext uses Name as the view key.
 */
namespace XFramework
{
    public class XContext : IMessage
    {
        XBundle m_bundle;

        private XContext()
        {
        }

        public static XContext Create(string name)
        {
            // Without a bundle, Bundle stays null, so readers must check it first.
            return new XContext { Name = name };
        }

        public static XContext Create(string name, XBundle bundle)
        {
            XContext context = Create(name);
            context.Bundle = bundle;
            return context;
        }

        public XBundle Bundle
        {
            get
            {
                return m_bundle;
            }

            private set
            {
                m_bundle = value;
            }

        }

        public string Name { get; private set; }

        public override string ToString()
        {
            return string.Format("Context {0}", Name);
        }
    }
}
