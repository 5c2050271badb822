/*
 * Turns NameObjectCollectionBase into a public keyed collection of objects that can be reached by
 * string key or by position, each member forwarding to the matching protected Base method.
 * Synchronized returns a private subclass that holds the original collection and locks on it
 * around every forwarded call. Callers who lock SyncRoot themselves therefore share one lock with
 * the wrapper.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace ZALNENOR.Controls
{
	public class NameObjectCollection : NameObjectCollectionBase, ICollection, IEnumerable
	{
		public NameObjectCollection()
		{}

		//
		// 属性
		//

		/// <summary>
		/// 通过索引获取或设置元素。
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public virtual Object this[int index] 
		{
			get 
			{
				return BaseGet(index);
			}
			set 
			{
				// Setting by index replaces the value at an existing position and does not add an
				// entry.
				BaseSet(index, value);
			}
		}

		public virtual Object this[string key] 
		{
			get 
			{
				// Returns the value of the first entry with this key, or null when there is none,
				// so a missing key looks the same as a stored null.
				return BaseGet(key);
			}
			set 
			{
				// Setting by key adds a new entry when the key is absent and otherwise overwrites
				// the first matching entry.
				BaseSet(key, value);
			}
		}

		public virtual String[] Keys
		{
			get {return BaseGetAllKeys();}
		}

		public virtual Array Values
		{
			get {return BaseGetAllValues();}
		}

		public virtual String GetKeyByIndex(int index)
		{return BaseGetKey(index);}


		// 检查该集合中是否存在一个或多个键
		public virtual bool HasKeys()
		{return BaseHasKeys();}

		// 向当前集合中添加指定关键字和值的一个条目
		public virtual void Add(string key, Object value)
		{
			// BaseAdd accepts duplicate and null keys; the string indexer and Remove then act by
			// key, with the indexer reaching only the first duplicate.
			BaseAdd(key, value);
		}

		// 从当前集合中移除指定关键字的条目
		public virtual void Remove(string key)
		{
			BaseRemove(key);
		}

		// 从当前实例中移除所有条目
		public virtual void Clear()
		{
			BaseClear();
		}

		/// <summary>
		/// Reports false so that Synchronized wraps this instance. The wrapper overrides it to
		/// true, and Synchronized returns an already wrapped collection unchanged.
		/// </summary>
		public virtual bool IsSynchronized 
		{
			get {return false;}
		}

		public override Int32 Count 
		{
			get { return base.Count;}
		}

		public virtual Object SyncRoot 
		{
			get { return this;}
		}

		public static NameObjectCollection Synchronized(NameObjectCollection collection)
		{
			if (collection == null)
				throw new ArgumentNullException();

			if (collection.IsSynchronized)
				return collection;

			return new SynchronizedNameObjectCollection(collection);
		}


		/////////////////////////////////////////////////
		// 线程安全的包装器
		private class SynchronizedNameObjectCollection : NameObjectCollection, ICollection
		{
			private NameObjectCollection _InnerCollection;
			private Object _SyncRoot;
            
			public SynchronizedNameObjectCollection(NameObjectCollection innerCollection)
			{
				if (innerCollection == null)
					throw new ArgumentNullException();

				_InnerCollection  = innerCollection;
				// The inner collection itself is the lock object, the same object its own SyncRoot
				// returns, so code locking either one is serialized with the wrapper.
				_SyncRoot = innerCollection;
			}
			public override bool IsSynchronized 
			{
				get { return true;}
			}
            
			public override Object SyncRoot 
			{
				get 
				{
					lock(_SyncRoot) 
					{
						return _SyncRoot;
					}
				}
			}

			public override Object this[int index] 
			{
				get 
				{
					lock(_SyncRoot) 
					{
						return _InnerCollection[index];
					}
				}
				set 
				{
					lock(_SyncRoot) 
					{
						_InnerCollection[index] = value;
					}
				}
			}

			public override Object this[string key] 
			{
				get 
				{
					lock(_SyncRoot) 
					{
						return _InnerCollection[key];
					}
				}
				set 
				{
					lock(_SyncRoot) 
					{
						_InnerCollection[key] = value;
					}
				}
			}
			
			public override Int32 Count 
			{
				get 
				{
					lock(_SyncRoot) 
					{
						return _InnerCollection.Count;
					}
				}
			}

			// 向当前实例中添加指定关键字和值的一个条目
			public override void Add(string key, Object value)
			{
				lock(_SyncRoot) 
				{
					_InnerCollection.Add(key, value);
				}
			}

			// 从当前集合中移除指定关键字的条目
			public override void Remove(string key)
			{
				lock(_SyncRoot) 
				{
					_InnerCollection.Remove(key);
				}
			}

			// 从当前实例中移除所有条目
			public override void Clear()
			{
				lock(_SyncRoot) 
				{
					_InnerCollection.Clear();
				}
			}

			public override String[] Keys
			{
				get 
				{
					// The lock covers only building the array; reading the returned array later
					// happens outside the lock.
					lock(_SyncRoot)
						return _InnerCollection.Keys;
				}
			}

			public override Array Values
			{
				get 
				{
					lock(_SyncRoot)
						return _InnerCollection.Values;
				}
			}

			// 检查该集合中是否存在一个或多个键
			public override bool HasKeys()
			{
				lock(_SyncRoot)
					return _InnerCollection.HasKeys();
			}

			public override String GetKeyByIndex(int index)
			{
				lock(_SyncRoot)
					return _InnerCollection.GetKeyByIndex(index);
			}

			// 枚举和复制的也是原集合的键，而不是包装器自己空的存储
			public override IEnumerator GetEnumerator()
			{
				lock(_SyncRoot)
					return _InnerCollection.GetEnumerator();
			}

			void ICollection.CopyTo(Array array, int index)
			{
				lock(_SyncRoot)
					((ICollection)_InnerCollection).CopyTo(array, index);
			}

			/// <summary>
			/// Serialization and deserialization run against the inner collection, so they read and
			/// write the wrapped entries.
			/// </summary>
			public override void GetObjectData(
				SerializationInfo info,
				StreamingContext context)
			{
				lock(_SyncRoot)
					_InnerCollection.GetObjectData(info, context);
			}

			public override void OnDeserialization(object sender)
			{
				lock(_SyncRoot)
					_InnerCollection.OnDeserialization(sender);
			}
		}
	}
}
