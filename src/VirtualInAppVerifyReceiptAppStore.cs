/*
 * Declares an empty receipt verifier with only a parameterless constructor.
 */
using System.Security.Cryptography;
using UnityEngine;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Crypto.Parameters;

public class VirtualInAppVerifyReceiptAppStore
{
	public VirtualInAppVerifyReceiptAppStore()
	{
	}
}
