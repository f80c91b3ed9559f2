/*
 * Holds one step of a sequence as plain public fields: a question, an action, an optional id and
 * position, and two flags that restrict the step to one sex.
 */
namespace ZensaZa
{
    public class Step
    {
        public string _id = "";
        public string question;
        public string action;
        public string position = "";
        public bool only_male;
        public bool only_female;

        /// <summary>
        /// The flag parameters come female first and male second, the reverse of the field order,
        /// so callers must keep that order; position stays empty here.
        /// </summary>
        public Step(string _id, string question, string action, bool only_female,bool only_male)
        {
            this._id = _id;
            this.question = question;
            this.action = action;
            this.only_male = only_male;
            this.only_female = only_female;
        }

        /// <summary>
        /// Leaves both _id and position at their empty-string defaults.
        /// </summary>
        public Step(string question, string action, bool only_female, bool only_male)
        {
            this.question = question;
            this.action = action;
            this.only_male = only_male;
            this.only_female = only_female;
        }

        public Step(string id, string question,string action, string position, bool only_female, bool only_male)
        {
            this.question = question;
            this.action = action;
            this.position = position;
            this.only_male = only_male;
            this.only_female = only_female;
            this._id = id;
        }
    }
}
