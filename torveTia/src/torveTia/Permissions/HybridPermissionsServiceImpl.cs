using System;
using System.Collections.Generic;
using VirtualInfrastructure;
using VirtualInfrastructure.Utils;
using Vmomi;
using VmomiSupport;
using MetaTypes = VmomiSupport.MetaTypes;
using Se = Vmomi.Core.PropertyCollector;

namespace torveTia.Permissions
{
	/// <summary>
	/// Implementation of PermissionsService with optimizations for size and time to typical plugin consumer.
	/// 
	/// This implementation manages observers on behalf of the consumer.
	/// </summary>
	class HybridPermissionsServiceImpl : PermissionsService	{
		private readonly ServiceDetailsImpl _service;
		Dictionary<ManagedEntity, EntityInfo> _infos;
		Dictionary<int, AuthorizationManager.Role> _rolesByID;
		/// <summary>
		/// Both maps must be present: entity roles arrive from the inventory observer and role
		/// definitions from the role filter, in either order, and privilege checks need both.
		/// </summary>
		bool IsInitialized { get { return _infos != null && _rolesByID != null; } }
		/// <summary>
		/// Entities with the same set of effective role IDs share one PrivCacheValue,
		/// reference-counted through Refs, so each distinct role set resolves its privileges once.
		/// </summary>
		Dictionary<PrivCacheKey, PrivCacheValue> _resolveCache = new Dictionary<PrivCacheKey, PrivCacheValue>();
		/// <summary>
		/// One combined delegate per entity; an entity appears here only while at least one handler
		/// is attached.
		/// </summary>
		Dictionary<ManagedEntity, NotifyHandler<ManagedEntity>> _listeners = new Dictionary<ManagedEntity, NotifyHandler<ManagedEntity>>();

		public HybridPermissionsServiceImpl(ServiceDetailsImpl xhmService) {
			_service = xhmService;
			_service.InventoryObserver.AddUpdateHandler(OnEffRoleUpdates,
					MetaTypes.Vmomi.ManagedEntity.PropertyPath.EffectiveRole);
			// register for activation events
			_service.ActivationManager.RegisterService(OnActivationEvent);
		}

		void OnActivationEvent(ActivationState oldState, ActivationState newState) {
			// start/stop privilege checks
			if (newState == ActivationState.Active) {
				CreateRoleFilter();
			} else if (oldState == ActivationState.Active) {
				_service.ExtensionService.UpdatesManager.RemoveAssociatedFilters(OnRoleListUpdates);
				// clear out any previously existing objects
				_infos = null;
				_rolesByID = null;
			}
		}

		#region Effective Roles Updates Handling

		private void OnEffRoleUpdates(Se.FilterUpdateArray updates) {
			LazyList<ManagedEntity> changedEntities = new LazyList<ManagedEntity>();
			// Taken before the loop so the code can tell whether this batch completed
			// initialization (fire everything) or arrived after it (fire only changed entities).
			bool wasInitialized = IsInitialized;
			foreach (Se.FilterUpdate filterUpdate in updates) {
				foreach (Se.ObjectUpdate objectUpdate in filterUpdate.ObjectSet) {
					switch (objectUpdate.Kind_) {
					case Se.ObjectUpdate.Kind.enter:
						foreach (Se.Change p in objectUpdate.ChangeSet) {
							if (p.Name == MetaTypes.Vmomi.ManagedEntity.PropertyPath.EffectiveRole) {
								if (_infos == null)
									_infos = new Dictionary<ManagedEntity, EntityInfo>();
								ManagedEntity entity = (ManagedEntity)objectUpdate.Obj;
								EntityInfo e = new EntityInfo(entity);
								e.Privs = AddRefPrivEntry((IntArray)p.Val);
								// Add throws on a duplicate key, so a second enter for an entity
								// that is already cached fails here.
								_infos.Add(entity, e);

								// if already initialized, report immediately, because listener may already have been registered
								if (IsInitialized && _listeners.ContainsKey(entity))
									changedEntities.Add(entity);
							}
						}
						break;
					case Se.ObjectUpdate.Kind.leave:
						ManagedEntity toRemove = (ManagedEntity)objectUpdate.Obj;
						// The indexer throws if the leaving entity was never entered; the
						// reference is released before removal so the shared cache entry is
						// dropped once its last user is gone.
						EntityInfo entityInfo = _infos[toRemove];
						ReleasePrivEntry(entityInfo.Privs);
						_infos.Remove(toRemove);
						// A listener on an entity that has left is discarded, and the caller's
						// handler is never told.
						_listeners.Remove(toRemove);
						break;
					case Se.ObjectUpdate.Kind.modify:
						foreach (Se.Change p in objectUpdate.ChangeSet) {
							if (p.Name == MetaTypes.Vmomi.ManagedEntity.PropertyPath.EffectiveRole) {
								ManagedEntity entity = (ManagedEntity)objectUpdate.Obj;
								IntArray newEffRoles = (IntArray)p.Val;
								if (ModifyPrivEntry(entity, newEffRoles)) {
									// if already initialized, report immediately, because listener may already have been registered
									if (IsInitialized && _listeners.ContainsKey(entity))
										changedEntities.Add(entity);
								}
							}
						}
						break;
					}
				}
			}

			if (IsInitialized) {
				// On the first batch that completes initialization, every registered listener
				// fires once, even for entities that did not change in this batch.
				if (wasInitialized) {
					if (changedEntities) {
						FireEntitiesUpdates(changedEntities);
					}
				} else {
					// fire all handlers, i.e. those that have not been reported already
					FireAllHandlers();
				}
			}
		}

		/// <remarks>
		/// Modifies a priv entry.
		/// </remarks>
		/// <returns>True if entry has changed</returns>
		bool ModifyPrivEntry(ManagedEntity entity, IntArray newEffRoles) {
			PrivCacheKey newEntry = new PrivCacheKey(newEffRoles);

			EntityInfo info = _infos[entity];
			// Keys compare by sorted role IDs, so role sets {3,1} and {1,3} count as unchanged and
			// trigger no notification.
			if (!info.Privs.AssociatedKey.Equals(newEntry)) {
				// Release comes before add-ref: if the new key already exists, its shared value
				// gets the extra reference, and the old value is removed only when its count
				// reaches zero.
				ReleasePrivEntry(info.Privs);
				info.Privs = AddRefPrivEntry(newEntry);
				return true;
			}

			return false;
		}

		void ReleasePrivEntry(PrivCacheValue privCacheValue) {
			privCacheValue.Refs--;
			// Refs starts at 1 on creation, so a value with exactly one user is removed on its
			// first release.
			if (privCacheValue.Refs == 0) {
				_resolveCache.Remove(privCacheValue.AssociatedKey);
			}
		}

		PrivCacheValue AddRefPrivEntry(IntArray effRoleIDs) {
			PrivCacheKey key = new PrivCacheKey(effRoleIDs);
			return AddRefPrivEntry(key);
		}

		PrivCacheValue AddRefPrivEntry(PrivCacheKey key) {
			PrivCacheValue value;
			if (_resolveCache.TryGetValue(key, out value)) {
				value.Refs++;
			} else {
				value = new PrivCacheValue(key);
				_resolveCache.Add(key, value);
			}
			return value;
		}

		#endregion

		#region Role Definition Changes

		void CreateRoleFilter() {
			Se.FilterSpec filter = Se.FilterSpec.NewInstance();

			Se.ObjectSpec spec = Se.ObjectSpec.NewInstance();
			spec.Obj = _service.ExtensionSC.AuthorizationManager;

			Se.PropertySpec propSpec = PropertyCollectorOps.ToPropertySpec(MetaTypes.Vmomi.AuthorizationManager.PropertyPath.RoleList);

			filter.ObjectSet.Append(spec);
			filter.PropSet.Append(propSpec);

			// The filter is registered with OnRoleListUpdates as its callback, and deactivation
			// removes it by that same callback.
			_service.ExtensionService.UpdatesManager.CreateFilter(filter, true, OnRoleListUpdates);
		}

		void OnRoleListUpdates(Se.FilterUpdateArray updates) {
			LazyList<int> changedRoles = new LazyList<int>();
			bool wasInitialized = IsInitialized;
			foreach (Se.FilterUpdate filterUpdate in updates) {
				foreach (Se.ObjectUpdate objectUpdate in filterUpdate.ObjectSet) {
					foreach (Se.Change p in objectUpdate.ChangeSet) {
						AuthorizationManager.RoleArray newRoles = (AuthorizationManager.RoleArray)p.Val;
						// Passing the previous map means the first call, when it is null, reports
						// no changes and no additions; only later calls produce diffs.
						RoleDiffInfo diffInfo = DiffRoles(newRoles, _rolesByID);
						_rolesByID = diffInfo.RoleLookUp;
						// Only the last change's diff is kept; with several role-list changes in
						// one batch, earlier changed IDs are overwritten.
						changedRoles = diffInfo.ChangedRoles;
					}
				}
			}

			if (IsInitialized) {
				if (wasInitialized) {
					if (changedRoles) {
						ProcessRoleDefChangesAndNotifyClients(changedRoles);
					}
				} else {
					// fire all handlers, i.e. those that have not been reported already
					FireAllHandlers();
				}
			}
		}

		void ProcessRoleDefChangesAndNotifyClients(List<int> updatedRoles) {
			// 2. Go through all cached results and clear the granted privs association where number of roles associated
			//	with an entry has one of the changed roles. The changed roles will be reconstructed next time a privilege cache is built.
			//	Remove affected cached results from the resolve cache as well, because the priv check is for sure different, and these are candidates
			//	to fire notifications for.
			LazyList<PrivCacheKey> keysToFire = new LazyList<PrivCacheKey>();
			foreach (PrivCacheValue value in _resolveCache.Values) {
				if (value.AssociatedKey.ContainsRoles(updatedRoles)) {
					keysToFire.Add(value.AssociatedKey);
					// Cached privilege sets are cleared but the entries stay in _resolveCache;
					// IsPrivilegeGranted rebuilds them lazily from the new role definitions on the
					// next check.
					value.ClearCachedPrivs();
				}
			}

			// 3. For all registered listeners, if resolve cache changed (2.) then fire
			if (keysToFire) {
				LazyList <ManagedEntity> entitiesToFire = new LazyList<ManagedEntity>();
				// iterate through all known entities
				// if the entity references a changed cached priv check then we need to raise event
				foreach (ManagedEntity entity in _listeners.Keys) {
					// A listener may be added for an entity that never entered; such entities are
					// skipped here.
					EntityInfo info;
					if (!_infos.TryGetValue(entity, out info))
						continue;
					if (keysToFire.Contains(info.Privs.AssociatedKey)) { 
						entitiesToFire.Add(entity);
					}
				}

				if(entitiesToFire)
					FireEntitiesUpdates(entitiesToFire);
			}
		}

		void FireEntitiesUpdates(List<ManagedEntity> changedEntities) {
			// iterate through all listeners (that have been initialized)
			// - not all known entities will have a listener
			foreach (ManagedEntity entity in changedEntities) {
				NotifyHandler<ManagedEntity> handler;
				if (_listeners.TryGetValue(entity, out handler)) {
					// The handler can run for an entity whose data did not change, so handlers
					// should tolerate repeated calls.
					handler(entity);
				}
			}
		}

		void FireAllHandlers() {
			// iterate over all entities that have a listener
			List<ManagedEntity> allEntities = new List<ManagedEntity>(_listeners.Keys);
			FireEntitiesUpdates(allEntities);
		}

		#endregion


		#region RoleID Change Detection

		// This algorithm favors the case that the changed roles are added at the end of the existing
		// list, or are somehow repositioned within the existing list.
		//
		// The dictionary and old set must accept nulls meaning an empty dictionary or empty set.
		static RoleDiffInfo DiffRoles(AuthorizationManager.RoleArray newRoles, Dictionary<int, AuthorizationManager.Role> oldRoles) {

			LazyList<int> changedRoles = new LazyList<int>();
			LazyList<int> addedRoles = new LazyList<int>();

			// initialize the new dictionary with the capacity of the initial set
			Dictionary<int, AuthorizationManager.Role> rolesByID = new Dictionary<int, AuthorizationManager.Role>(newRoles.Count);

			// iterate once through the new roles
			if (oldRoles != null) {
				foreach (AuthorizationManager.Role newRole in newRoles) {
					AuthorizationManager.Role oldRole;
					if (oldRoles.TryGetValue(newRole.RoleId, out oldRole)) {
						// CompareRolesDefinitions returns true when the definitions match, so a
						// false result marks the role as changed.
						if (!CompareRolesDefinitions(newRole, oldRole))
							changedRoles.Add(newRole.RoleId);
					} else {
						addedRoles.Add(newRole.RoleId);
					}

					// Add throws if the new list holds the same role ID twice.
					rolesByID.Add(newRole.RoleId, newRole);
				}
			} else {
				foreach (AuthorizationManager.Role newRole in newRoles) {
					rolesByID.Add(newRole.RoleId, newRole);

					// we don't need to report added ones when initializing
				}
			}

			// no need to find out whether any roles have been removed from the list because
			// this does not affect the cache (it's not expected that there's an instance
			// of a role name hanging around for a role that has been removed from the system)
			return new RoleDiffInfo { AddedRoles = addedRoles, ChangedRoles = changedRoles, RoleLookUp = rolesByID };
		}

		static bool CompareRolesDefinitions(AuthorizationManager.Role newRole, AuthorizationManager.Role oldRole) {
			// Returning early skips comparing privileges for system roles.
			if (newRole.System) {
				// system roles cannot have their privilege definitions changed
				return true;
			}

			// slow compare of privilege names - once a change is detected, broadcast doesn't need to know exactly what
			// privileges are different

			if (newRole.Privilege.Count != oldRole.Privilege.Count)
				return false;

			StringArray oldPrivileges = oldRole.Privilege;
			StringArray newPrivileges = newRole.Privilege;

			// assume priv lists are sorted

			// iterate through all original privileges
			for (int i = 0; i < oldPrivileges.Count; i++) {
				string oldPriv = oldPrivileges[i];
				string newPriv = newPrivileges[i];

				// compare string exactly
				if (oldPriv != newPriv) {

					// there are values different at same index - move forwards through list until we find it or not
					bool found = false;
					for (int j = 0; j < newPrivileges.Count; j++) {
						if (oldPriv == newPrivileges[j]) {
							found = true;
							break;
						}
					}

					// not found - it wasn't the same string
					if (!found)
						return false;
				}
			}

			// same strings and counts -> same
			return true;
		}

		#endregion

		#region DataClasses and Structs

		private class PrivCacheKey
		{
			private readonly int _hash;
			private readonly int[] _nums;
			public PrivCacheKey(IntArray array) {
				// convert to comparable array easily
				int[] nums = (int[])array.ToArray();

				// sort in place the array of numbers (roleIDs), then process in order
				Array.Sort(nums);

				// hash by XOR'ing the numbers
				int hash = 0;
				for (int i = 0; i < nums.Length; i++) {
					hash ^= nums[i];
				}

				_hash = hash;
				_nums = nums;
			}

			public override bool Equals(object obj) {
				PrivCacheKey o = obj as PrivCacheKey;
				if (o == null || o._hash != _hash || o._nums.Length != _nums.Length)
					return false;

				// compare numbers for equality
				for (int i = 0; i < _nums.Length; i++) {
					if (_nums[i] != o._nums[i])
						return false;
				}

				// they are the same
				return true;
			}

			public override int GetHashCode() {
				return _hash;
			}

			public bool ContainsRoles(List<int> updatedRoles) {
				for (int i = 0; i < updatedRoles.Count; i++) {
					int roleID = updatedRoles[i];

					// Linear scan over both lists; role sets and change lists are expected to be
					// short.
					for (int j = 0; j < _nums.Length; j++) {
						if (_nums[j] == roleID)
							return true;
					}
				}

				return false;
			}

      public IEnumerable<int> Roles { get { return _nums; } }
		}

		private class PrivCacheValue {
			public readonly PrivCacheKey AssociatedKey;
			public int Refs;
			/// <summary>
			/// Null until the first privilege check, and cleared again by ClearCachedPrivs when any
			/// of its roles are redefined.
			/// </summary>
			Set<string> _grantedPrivs;
			public PrivCacheValue(PrivCacheKey associatedKey) {
        AssociatedKey = associatedKey;
				Refs = 1;
			}

			public bool IsPrivilegeGranted(HybridPermissionsServiceImpl parent,  PrivilegeId id) {
				if (_grantedPrivs == null) {
					_grantedPrivs = new Set<string>();

					// get all permissions associated with role IDs
					foreach (int effectiveRoleID in AssociatedKey.Roles) {
						// Throws when an effective role ID is absent from the role map; removed
						// roles stay in the map only until the next role-list update rebuilds it.
						AuthorizationManager.Role role = parent._rolesByID[effectiveRoleID];
						foreach (string directPriv in role.Privilege) {
							_grantedPrivs.Add(directPriv);
						}
					}
				}
				return _grantedPrivs.Contains(id.Value);
			}

			public void ClearCachedPrivs() {
				_grantedPrivs = null;
			}
		}

    private class EntityInfo {
      public readonly ManagedEntity Entity;
      public PrivCacheValue Privs;
      public EntityInfo(ManagedEntity entity) {
        Entity = entity;
      }
    }

    private struct LazyList<T> {
      List<T> _list;
      public void Add(T item) {
        if (_list == null)
          _list = new List<T>();

        _list.Add(item);
      }

      public bool Contains(T item) {
        // Throws when nothing was added; callers check the bool conversion first.
        return _list.Contains(item);
      }

      public static implicit operator bool(LazyList<T> op) {
        // True means at least one item was added; this lets callers write "if (list)" to mean "if
        // the list is not empty".
        return op._list != null;
      }

      public static implicit operator List<T>(LazyList<T> op) {
        // Returns null for an empty LazyList, which is why callers convert only after the bool
        // check.
        return op._list;
      }
    }

		private struct RoleDiffInfo {
			public LazyList<int> ChangedRoles;
			public LazyList<int> AddedRoles;
			public Dictionary<int, AuthorizationManager.Role> RoleLookUp;
		}

		#endregion


		#region Implmentation of Interface for Plugin Consumption

    /// <summary>
    /// When initialized, returns the role with the given ID from the cache. Otherwise, initiates a call to the service to get it.
    /// </summary>
    public AuthorizationManager.Role GetRole(int roleId) {
      if (_rolesByID != null) {
        AuthorizationManager.Role role;
        _rolesByID.TryGetValue(roleId, out role);
        return role;
      } else {
        // initiate a call to the service
        AuthorizationManager.RoleArray roles = _service.ExtensionSC.AuthorizationManager.GetRoleList();
        AuthorizationManager.Role ret = null;
        foreach (AuthorizationManager.Role role in roles) {
          if (role.RoleId == roleId) {
            ret = role;
            break;
          }
        }
        return ret;
      }
    }

		public ReadOnlyMap<int, AuthorizationManager.Role> RoleById {
			get {
        Dictionary<int, AuthorizationManager.Role> rolesByID = _rolesByID ?? DiffRoles(_service.ExtensionSC.AuthorizationManager.GetRoleList(), null).RoleLookUp;
        return new ImmutableMap<int, AuthorizationManager.Role>(rolesByID);
			}
		}

		public ServiceDetails XhmService {
			get { return _service; }
		}

#region Updates Notifications
		public void AddHandler(ManagedEntity entity, NotifyHandler<ManagedEntity> h) {
			NotifyHandler<ManagedEntity> handler;
			_listeners.TryGetValue(entity, out handler);
			handler = (NotifyHandler<ManagedEntity>)Delegate.Combine(handler, h);
			_listeners[entity] = handler;

			// report changes immediately, as the data is already available
			h(entity);
		}

		public void RemoveHandler(ManagedEntity entity, NotifyHandler<ManagedEntity> h) {
			NotifyHandler<ManagedEntity> handler;
			if (_listeners.TryGetValue(entity, out handler)) {
				handler = (NotifyHandler<ManagedEntity>)Delegate.Remove(handler, h);
				if (handler == null) {
					_listeners.Remove(entity);
				} else {
					_listeners[entity] = handler;
				}
			}
		}
#endregion

		public bool IsPrivilegeGrantedOnEntity(ManagedEntity entity, PrivilegeId id) {
			if (IsInitialized) {
				// if the entity was not found, it's because no privilege changes are available in cache to be checked:
				// in this case, we know that there are no roles on the current entity at all, so return immediately
				EntityInfo info;
				if(!_infos.TryGetValue(entity, out info))
					return false;

				return info.Privs.IsPrivilegeGranted(this, id);
			} else {
				IEnumerable<int> roles;
				if (_infos != null) {
					EntityInfo info;
					if (_infos.TryGetValue(entity, out info)) {
						roles = info.Privs.AssociatedKey.Roles;
					} else {
						// the cache was being built and there was no info associated with the entity - it's because no privilege 
						// changes are available in cache to be checked. Since we're calling off an incomplete cache create/populate,
						// we know that there are no roles on the current entity at all.
						return false;
					}
				} else {
					// initiate a call to the service
					IntArray roleIDs = entity.GetEffectiveRole();
					roles = (int[])roleIDs.ToArray();
				}

				// With no cached role map, the full role list is fetched on every call.
				Dictionary<int, AuthorizationManager.Role> rolesDic = _rolesByID ?? DiffRoles(_service.ExtensionSC.AuthorizationManager.GetRoleList(), null).RoleLookUp;
				foreach (int effectiveRoleID in roles) {
					AuthorizationManager.Role role;
					if (rolesDic.TryGetValue(effectiveRoleID, out role)) {
						foreach (string priv in role.Privilege) {
							if (priv == id.Value)
								return true;
						}
					}
				}

				return false;
			}
		}

		#endregion
	}
}
