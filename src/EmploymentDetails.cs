using System;


namespace AvatarWorkOut
{
    //This is a class to provide player specific employment information 
    public class EmploymentDetails
    {
        //Name of the profile these details belong to
        public string ProfileName = "Guest";
        //This is a feature that tracks the level of the game when the user last played it
        public int EmployedAtLot = 1;
        /// <summary>
        /// Default values are what a new profile gets when Decode is not called or fails.
        /// </summary>
        public int SuccessfulDaysAtLot = 0;
        public int NoDamageBonus = 0;
        public int AllCustomersServedBonus = 0;
        public int LessWaitTimeBonus = 0;

        //Encodes the details as six semicolon separated values:
        // ProfileName;EmployedAtLot;SuccessfulDaysAtLot;NoDamageBonus;AllCustomersServedBonus;LessWaitTimeBonus
        public string Encode()
        {
            // Player Information
            return string.Format("{0};{1};{2};{3};{4};{5}",
                                 this.ProfileName, this.EmployedAtLot, this.SuccessfulDaysAtLot, 
                                 this.NoDamageBonus, this.AllCustomersServedBonus, this.LessWaitTimeBonus);
        }

        public bool Decode(string str)
        {
            try
            {
                if (str == null)
                    return false;

                // A ';' inside ProfileName adds a field, so Decode then rejects the string for
                // having too many parts.
                string[] parts = str.Split(new char[] { ';' });
                // Exactly six fields, matching Encode; anything else is refused without changing
                // this object.
                if (parts.Length != 6)
                    return false;
                this.ProfileName = parts[0];
                // A parse failure part way leaves earlier fields already overwritten before false
                // is returned.
                this.EmployedAtLot = int.Parse(parts[1]);
                this.SuccessfulDaysAtLot = int.Parse(parts[2]);
                this.NoDamageBonus = int.Parse(parts[3]);
                this.AllCustomersServedBonus = int.Parse(parts[4]);
                this.LessWaitTimeBonus = int.Parse(parts[5]);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
       
    }
}
