// A guild offered in the join list or found by a search.
using LitJson;

namespace IxdeZo.Data
{
    public class GuildShowData
    {
        public string GuildID;
        public string GuildName;
        public int GuildIconID;
        public int GuildLevel;
        public int MemberNum;
        public int MaxMemberNum;
        public int NeedPower;
        public TermsOfEntry EntryTerms;
        public string Description;

        /// <summary>
        /// Fills each field from the guild JSON. The numeric fields use int.Parse, which throws on
        /// text that is not a number.
        /// </summary>
        public GuildShowData(JsonData data)
        {
            GuildID = data["GuildID"].ToString();
            GuildName = data["GuildName"].ToString();
            GuildIconID = int.Parse(data["GuildIconID"].ToString());
            GuildLevel = int.Parse(data["GuildLevel"].ToString());
            MemberNum = int.Parse(data["MemberNum"].ToString());
            MaxMemberNum = int.Parse(data["MaxMemberNum"].ToString());
            NeedPower = int.Parse(data["NeedPower"].ToString());
            // Enum.Parse matches the name case-sensitively and also accepts a numeric string. An
            // unknown name throws ArgumentException.
            EntryTerms = (TermsOfEntry)System.Enum.Parse(typeof(TermsOfEntry), data["TermsOfEntry"].ToString());
            Description = data["Description"].ToString();
        }
    }
}
