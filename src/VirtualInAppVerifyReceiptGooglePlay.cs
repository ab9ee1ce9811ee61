/*
 * Checks a Google Play purchase signature. It turns the build's base64 public key into .NET RSA
 * parameters, then verifies the ASCII bytes of the signed data against the base64 signature using
 * SHA1.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Crypto.Parameters;

public class VirtualInAppVerifyReceiptGooglePlay
{
	public VirtualInAppVerifyReceiptGooglePlay()
	{
	}
	
	private RSAParameters getRSAKeyInfo()
	{
		string publicKeyString	= AppSettings.Instance.CurrentBuild.GetPublicKeyAndroid();
		
		var rsaParameter = (RsaKeyParameters)PublicKeyFactory.CreateKey( System.Convert.FromBase64String(publicKeyString) );
		byte[] exponent = rsaParameter.Exponent.ToByteArray();
		byte[] modulus	= rsaParameter.Modulus.ToByteArray();
		// BouncyCastle's ToByteArray is signed, so a modulus with its high bit set gains a leading
		// zero byte. Every leading zero is dropped here because RSAParameters expects the unsigned
		// modulus.
		int prefixZero = 0;
		for ( int i=0 ; i<modulus.Length ; ++i )
		{
			if ( modulus[i] == 0 )
			{
				++prefixZero;
			}
			else
			{
				break;
			}
		}
		byte[] modulusNPZ = new byte[modulus.Length - prefixZero];
		System.Array.Copy( modulus, prefixZero, modulusNPZ, 0, modulus.Length-prefixZero );
		RSAParameters rp = new RSAParameters();
		rp.Exponent = exponent;
		rp.Modulus	= modulusNPZ;
		
		return rp;
	}
	
	public bool verify( string signedData, string signature )
	{
		using ( RSACryptoServiceProvider rsa = new RSACryptoServiceProvider() )
		{
			RSAParameters rp = getRSAKeyInfo();
			rsa.ImportParameters( rp );
			return rsa.VerifyData( Encoding.ASCII.GetBytes(signedData), "SHA1", System.Convert.FromBase64String(signature) );
		}
	}
}
