/*
 * Generic singleton that owns servers keyed by type number and feeds them serialized requests.
 * request validates a packet, serializes it and queues it; Update takes one request per frame and
 * passes it to its server's process, with this component as coroutine host. createServer must
 * register a type before request is used with it.
 */
using System;
using System.Collections.Generic;


namespace RankingServer
{
	public class RankingServerManager<T> : SingletonMonoBehaviour<T> where T : RankingServerManager<T>
	{
		public enum eType
		{
			Ranking = 1,
		}

		private class Request
		{
			public int protocol;
			public string packet;
			public int serverType;
			public System.Action<S2C> callback;
		}

		// 서버에 동시 요청이 일어나지 않도록 Queue에 넣고 차례로 처리
		private LinkedList<Request> m_requests = new LinkedList<Request>();
		Dictionary<int, Server> m_servers = new Dictionary<int, Server>();

		public RankingServerManager()
		{
		}
			
		public virtual void initialize()
		{
		}

		protected void createServer<V>(int type) where V : Server, new()
		{
			// A duplicate type is logged and ignored, keeping the first server.
			if (m_servers.ContainsKey(type))
			{
				UnityEngine.Debug.LogErrorFormat("Duplicated server type {0}", type);
				return;
			}

			Server.Crypt crypt = new Server.Crypt(AppSettings.Instance.rankingServer.crypt.iv, AppSettings.Instance.rankingServer.crypt.key);
			Server server = new V();
			server.initialize(crypt);
			m_servers.Add(type, server);
		}


		public S getServer<S>(int type) where S : Server
		{
			Server server;
			if (!m_servers.TryGetValue(type, out server))
				return null;
			
			// Returns null both for an unknown type and for a server not of type S; request then
			// fails with a null reference.
			return server as S;
		}

		public virtual void request(int serverType, C2S c2s, System.Action<S2C> callback)
		{
			Server server = getServer<Server>(serverType);
			server.preprocessPacket(c2s);
			if (!server.isValidPacket(c2s))
				return;

			Request request = new Request();
			request.protocol = c2s.protocol;
			request.packet = server.toJson(c2s);
			request.callback = callback;
			request.serverType = serverType;

			CDebug.logFormat("Request {0}", request.packet);
			m_requests.AddLast(request);
		}

		void Update()
		{
			if (0 < m_requests.Count)
			{
				try
				{
					Request request = m_requests.First.Value;
					Server server = getServer<Server>(request.serverType);
					server.process(request.protocol, request.packet, this, request.callback);
				}
				catch (Exception e)
				{
					UnityEngine.Debug.LogException(e);
				}
				// Removed outside the try, so a request whose process throws is dropped rather
				// than retried every frame. Only the start of each request is serialized; async
				// transports may still have earlier requests in flight.
				m_requests.RemoveFirst();
			}
		}

		public void deleteAllDB()
		{
			foreach (var pair in m_servers)
				pair.Value.deleteAllDB();
		}
	}
}
