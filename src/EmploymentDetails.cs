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
                // All five numbers are parsed before any field is set, so a parse failure leaves
                // this object as it was.
                int[] numbers = new int[5];
                for (int i = 0; i < numbers.Length; i++)
                    numbers[i] = int.Parse(parts[i + 1]);
                this.ProfileName = parts[0];
                this.EmployedAtLot = numbers[0];
                this.SuccessfulDaysAtLot = numbers[1];
                this.NoDamageBonus = numbers[2];
                this.AllCustomersServedBonus = numbers[3];
                this.LessWaitTimeBonus = numbers[4];

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
       
    }
}
