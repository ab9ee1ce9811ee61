/*
 * Base for ranking servers. It holds an optional iv and key pair, rejects packets with protocol 0,
 * converts packets with JsonUtility, and encrypts or decrypts text with AES using the stored pair.
 */
using System;
using UnityEngine;

namespace RankingServer
{
	public class Server : IDisposable
	{
		public class Crypt
		{
			public readonly string iv;
			public readonly string key;
			public Crypt(string _iv, string _key)
			{
				iv = _iv;
				key = _key;
			}
		}


		private Crypt m_crypt;
		protected bool m_isCrypt;

		public Server()
		{
		}

		public virtual void initialize(Crypt crypt)
		{
			setCrypt(crypt);
		}

		private void setCrypt(Crypt crypt)
		{
			if (crypt == null)
				return;
			
			// encrypt and decrypt read m_crypt directly, so they need initialize to have received
			// a non-null crypt.
			m_crypt = new Crypt(crypt.iv, crypt.key);
		}

		public virtual bool isValidPacket(C2S c2s)
		{
			if (c2s.protocol == 0)
			{
				Debug.LogError("Invalid packet, protocol is zero");
				return false;
			}

			return true;
		}

		public virtual void process(int protocolType, string packet, MonoBehaviour monoBehaviour, System.Action<S2C> callback)
		{
		}

		/// <summary>
		/// Calls the virtual Dispose(true) hook, which does nothing in the base.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}

		protected virtual void Dispose(bool disposing)
		{
		}

		public virtual void deleteAllDB()
		{
		}

		protected virtual T fromJson<T>(string packet) where T : RankingPacket
		{
			return JsonUtility.FromJson<T>(packet);
		}

		public virtual string toJson(RankingPacket packet)
		{
			// The false argument selects compact JSON without indentation.
			return JsonUtility.ToJson(packet, false);
		}

		protected virtual void outputError(int error)
		{
			Debug.LogErrorFormat("Protocol error {0}", error);
		}


		public virtual void preprocessPacket(C2S c2s)
		{
		}


		protected string decrypt(string text)
		{
			return AES.Decode(text, m_crypt.iv, m_crypt.key);
		}

		protected string encrypt(string text)
		{
			return AES.Encode(text, m_crypt.iv, m_crypt.key);
		}
	}
}
