/*
 * Holds one procedure of a medicine: its name, color, position, additional-information flag and
 * ordered list of steps. Every constructor creates the steps list empty, so callers can add steps
 * straight away.
 */
using System.Collections.Generic;

namespace ZensaZa
{
    public class Process
    {
        public string color = "";
        public string name = "";
        public string _id;
        public int position;
        public bool is_additionnal_informations;
        public List<Step> steps;
        public Process(int position)
        {
            this.position = position;
            steps = new List<Step>();
        }
        public Process(int position, string id)
        {
            this.position = position;
            this._id = id;
            steps = new List<Step>();
        }
        public Process(int position, string name, string color)
        {
            this.position = position;
            this.color = color;
            this.name = name;
            steps = new List<Step>();
        }
    }
}
