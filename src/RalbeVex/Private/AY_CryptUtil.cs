using System.Security.Cryptography;

namespace RalbeVex.Private
{
	public static class AY_CryptUtil
	{
		/// <summary>
		/// True when signature is a valid SHA1withRSA (PKCS#1 v1.5) signature of signedData made with
		/// the private half of publicKey, a 2048-bit key as X.509 SubjectPublicKeyInfo DER (Google Play's format).
		/// </summary>
		public static bool VerifySignature_2048_Bit_PKCS1_v1_5(byte[] signedData, byte[] signature, byte[] publicKey)
		{
			try
			{
				using (RSA rsa = RSA.Create())
				{
					int read;
					rsa.ImportSubjectPublicKeyInfo(publicKey, out read);
					return rsa.KeySize == 2048 && rsa.VerifyData(signedData, signature, HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);
				}
			}
			catch (System.Exception e)
			{
				UnityEngine.Debug.Log("VerifySignature failed: " + e.Message);
				return false;
			}
		}
	}
}
