// Stand-in for the store's sync server client (Grow): no sync server is reached here, so nothing
// is synced and no event is raised.
using System;
using System.Collections.Generic;

namespace Grow.Highway {
	public static class GrowHighway {
		public static void Initialize() {
		}
	}

	public static class HighwayEvents {
		public static Action OnGrowSyncInitialized = delegate { };
		public static Action<IList<string>> OnModelSyncFinished = delegate { };
		public static Action<IList<string>, IList<string>> OnStateSyncFinished = delegate { };
	}
}

namespace Grow.Sync {
	public static class GrowSync {
		public static void Initialize(bool modelSync, bool stateSync) {
		}
	}
}
