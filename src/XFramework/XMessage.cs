/*
 * A named notification carrying an optional body and type string; the name is fixed at
 * construction while body and type can be changed later, and all three are virtual so subclasses
 * can override them.
 */
namespace XFramework
{
    public class XMessage : IMessage
    {
        private string m_name;
        private string m_type;
        private object m_body;

        /// <summary>
        /// The shorter constructors chain to the three-argument one with null for what is left out.
        /// </summary>
        public XMessage( string name ) : this( name, null, null) { }

        public XMessage(string name, object body) : this(name, body, null) { }

        public XMessage( string name, object body, string type )
        {
            m_name = name;
            m_body = body;
            m_type = type;
        }

        public override string ToString()
        {
            string msg = "Notification Name: " + Name;
            // A null body or type is printed as the word null, so a message built from a name
            // alone still prints.
            msg += "\nBody:" + ( Body == null ? "null" : Body.ToString() );
            msg += "\nType:" + ( Type == null ? "null" : Type );
            return msg;
        }

        public virtual string Name
        {
            get
            {
                return m_name;
            }
        }

        public virtual object Body
        {
            get
            {
                return m_body;
            }
            set
            {
                m_body = value;
            }
        }

        public virtual string Type
        {
            get
            {
                return m_type;
            }
            set
            {
                m_type = value;
            }
        }
    }
}
