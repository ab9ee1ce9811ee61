/*
 * Holds one social-platform profile that cannot be changed after construction: the platform tag,
 * id, display name, picture URL and email. The constructor overwrites every empty-string default,
 * so any null argument is stored as null.
 */
namespace LanviZa
{
    public class User
    {
        private string m_id = string.Empty;
        private string m_name = string.Empty;
        private string m_imageUrl = string.Empty;
        private string m_email = string.Empty;
        private string m_socialType = string.Empty;

        public User(string socialType, string id, string name, string imageUrl, string email)
        {
            m_socialType = socialType;
            m_id = id;
            m_name = name;
            m_imageUrl = imageUrl;
            m_email = email;
        }

        public string SocialType
        {
            get { return m_socialType; }
        }

        public string Id
        {
            get { return m_id; }
        }

        public string Name
        {
            get { return m_name; }
        }

        public string ImageUrl
        {
            get { return m_imageUrl; }
        }

        public string Email
        {
            get { return m_email; }
        }
    }
}
