/*
 * Holds a fight's outcome: a random seed, a list of integers in LostUsers, a roleInfo and an
 * AttackScene. Each is a plain get/set property over a private field that the debugger hides. The
 * constructor creates the roleInfo and AttackScene objects, while LostUsers stays null until a
 * list is assigned.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace PvpFight35
{
    public class FightResult
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]

        private int  randSeed;


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]

        private List<int>  lostUsers;


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]

        private roleInfo  roleInfoField;


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]

        private AttackScene  attackScene;

        public int RandSeed
        {
            get
            {
                return randSeed;
            }
            set
            {
                randSeed = value;
            }
        }


        /// <summary>
        /// No list is created here or in the constructor, so readers must check for null before
        /// use.
        /// </summary>
        public List<int> LostUsers
        {
            get
            {
                return lostUsers;
            }
            set
            {
                lostUsers = value;
            }
        }


        public roleInfo roleInfo
        {
            get
            {
                return roleInfoField;
            }
            set
            {
                roleInfoField = value;
            }
        }


        public AttackScene AttackScene
        {
            get
            {
                return attackScene;
            }
            set
            {
                attackScene = value;
            }
        }


        /// <summary>
        /// The setters only assign values, so a caller can still replace these objects with null.
        /// </summary>
        public FightResult()
        {
            this.roleInfo = new roleInfo();
            this.AttackScene = new AttackScene();
        }


    }


}
