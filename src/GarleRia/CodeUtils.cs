/*
 * Generates random codes, builds and checks two-character checksums over the characters of
 * aDictionary, and produces SHA-1 hex digests. generateCode puts the checksum in front of the
 * family and single code. isChecksumOk recomputes it over the whole string, and the checksum skips
 * the first two characters so its own slot does not feed into it.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace GarleRia
{
	public class CodeUtils
	{
		private static int[] aWeights = new int[]{0 , 0, 2, 4, 8, 5, 1, 9, 7, 3, 6, 1, 2, 4, 8, 5, 3, 6, 9, 3};
		
		public static string aDictionary = "0123456789ABCDEFGHIJKLMNOPQRSTUWXYZ";
		
		private static System.Random random = new System.Random((int)DateTime.Now.Ticks);
		
		public static string getRandomString (int size){
			StringBuilder result = new StringBuilder();
			{
				for (int i = 0; i < size; i++){
					// Next(Length) gives each index in 0..Length-1 the same chance.
					char character = aDictionary[random.Next(aDictionary.Length)];
					result.Append(character);
				}
			}
			return result.ToString();
		}
		
		public static string getChecksum (string input){
			byte[] ascii = Encoding.ASCII.GetBytes(input);
			Int64 checksum = 0;
			// Starts at index 2 so the leading checksum slot is ignored. Each character's
			// dictionary position is weighted by its index, wrapping over aWeights.
			for (int i = 2; i < ascii.Length; i++){
				checksum += aDictionary.IndexOf(Convert.ToChar(ascii[i])) * aWeights[i%aWeights.Length];
			}
			checksum %= Convert.ToInt64(Math.Round(Math.Pow(aDictionary.Length, 2d)));
			if (checksum < 0) checksum += Convert.ToInt64(Math.Round(Math.Pow(aDictionary.Length, 2d)));
			// The sum is reduced into 0..Length squared - 1 (a character outside the dictionary
			// counts -1, so it can fall below 0), then split into two digits. E.g. 100 with
			// Length 35 gives indices 2 and 30, "2U".
			return aDictionary[(int)(checksum/aDictionary.Length)].ToString()+aDictionary[(int)(checksum%aDictionary.Length)].ToString();
		}
		
		public static bool isChecksumOk (string input){
			return input.StartsWith(getChecksum(input));
		}
		
		public static string generateCode (string family, string singleCode, bool formatCode){
			// The "00" placeholder holds the checksum's place, and the checksum is taken over the
			// unformatted code. Formatting requires singleCode to have at least six characters.
			return getChecksum("00" + family + singleCode) + (formatCode?"-":"") +
				family + (formatCode?"-":"") +  
				((!formatCode)?singleCode:singleCode.Substring(0,6) + "-" + singleCode.Substring(6));
		}
		
        public static byte[] GetSHA1Hash(string inputString)
        {
            HashAlgorithm algorithm = SHA1.Create();
            return algorithm.ComputeHash(Encoding.UTF8.GetBytes(inputString));
        }
 
        public static string GetSHA1HashString(string inputString)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in GetSHA1Hash(inputString))
                sb.Append(b.ToString("X2"));
 
            return sb.ToString();
        }
	}
}
