// Stand-in for the outside base library: the sub-object and collection bases with their change
// notifications, the enumerator base, the licence declaration types and the serialization helpers.
// Written from the tree's own callers; it is not the original library.
using System;
using System.Collections;
using System.Runtime.Serialization;

[assembly: CLSCompliant( true )]

namespace Infragistics.Shared
{
	/// <summary>
	/// Delegate for the notifications that a sub object sends when one of its properties changes.
	/// </summary>
	public delegate void SubObjectPropChangeEventHandler( PropChangeInfo propChange );

	/// <summary>
	/// The property id of a change notification; compares equal to the enum value it carries.
	/// </summary>
	public struct PropIdValue
	{
		private Enum value;

		internal PropIdValue( Enum value )
		{
			this.value = value;
		}

		/// <summary>
		/// Returns true when the id is the given enum value.
		/// </summary>
		public static bool operator ==( PropIdValue id, Enum value )
		{
			return object.Equals( id.value, value );
		}

		/// <summary>
		/// Returns true when the id is not the given enum value.
		/// </summary>
		public static bool operator !=( PropIdValue id, Enum value )
		{
			return !object.Equals( id.value, value );
		}

		/// <summary>
		/// Returns the enum value of the id.
		/// </summary>
		public static implicit operator Enum( PropIdValue id )
		{
			return id.value;
		}

		/// <summary>
		/// Compares the carried enum value.
		/// </summary>
		public override bool Equals( object obj )
		{
			if ( obj is PropIdValue )
				return object.Equals( this.value, ( (PropIdValue)obj ).value );

			return object.Equals( this.value, obj );
		}

		/// <summary>
		/// Hash of the carried enum value.
		/// </summary>
		public override int GetHashCode()
		{
			return null == this.value ? 0 : this.value.GetHashCode();
		}
	}

	/// <summary>
	/// Describes one property change: the object that changed, the property id and the notification
	/// of a child object that caused it, if any.
	/// </summary>
	public class PropChangeInfo
	{
		private object source;
		private Enum propId;
		private PropChangeInfo trigger;

		/// <summary>
		/// Creates a notification.
		/// </summary>
		public PropChangeInfo( object source, Enum propId, PropChangeInfo trigger )
		{
			this.source = source;
			this.propId = propId;
			this.trigger = trigger;
		}

		/// <summary>
		/// The object whose property changed.
		/// </summary>
		public object Source
		{
			get { return this.source; }
		}

		/// <summary>
		/// The id of the property that changed.
		/// </summary>
		public PropIdValue PropId
		{
			get { return new PropIdValue( this.propId ); }
		}

		/// <summary>
		/// The notification of the child object that caused this one, or null.
		/// </summary>
		public PropChangeInfo Trigger
		{
			get { return this.trigger; }
		}
	}

	/// <summary>
	/// Base of the objects that report their property changes to an owner through SubObjectPropChanged.
	/// </summary>
	[Serializable]
	public abstract class SubObjectBase : IDisposable
	{
		[NonSerialized]
		private SubObjectPropChangeEventHandler subObjectPropChanged;
		[NonSerialized]
		private SubObjectPropChangeEventHandler subObjectPropChangeHandler;
		private object tag;

		/// <summary>
		/// Occurs when a property of this object, or of an object it owns, changes.
		/// </summary>
		public event SubObjectPropChangeEventHandler SubObjectPropChanged
		{
			add { this.subObjectPropChanged += value; }
			remove { this.subObjectPropChanged -= value; }
		}

		/// <summary>
		/// The handler to hook to the SubObjectPropChanged events of owned objects; it calls
		/// OnSubObjectPropChanged.
		/// </summary>
		protected SubObjectPropChangeEventHandler SubObjectPropChangeHandler
		{
			get
			{
				if ( null == this.subObjectPropChangeHandler )
					this.subObjectPropChangeHandler = new SubObjectPropChangeEventHandler( this.OnSubObjectPropChanged );

				return this.subObjectPropChangeHandler;
			}
		}

		/// <summary>
		/// Called when an owned object reports a change.
		/// </summary>
		protected virtual void OnSubObjectPropChanged( PropChangeInfo propChange )
		{
		}

		/// <summary>
		/// Reports a change of one of this object's properties.
		/// </summary>
		public void NotifyPropChange( Enum propId )
		{
			this.NotifyPropChange( propId, null );
		}

		/// <summary>
		/// Reports a change of one of this object's properties, caused by the given notification.
		/// </summary>
		public void NotifyPropChange( Enum propId, PropChangeInfo trigger )
		{
			if ( null != this.subObjectPropChanged )
				this.subObjectPropChanged( new PropChangeInfo( this, propId, trigger ) );
		}

		/// <summary>
		/// Any object the application wants to keep with this one.
		/// </summary>
		public object Tag
		{
			get { return this.tag; }
			set { this.tag = value; }
		}

		/// <summary>
		/// Returns true when Tag holds a value that can be serialized.
		/// </summary>
		protected bool ShouldSerializeTag()
		{
			return null != this.tag && this.tag.GetType().IsSerializable;
		}

		/// <summary>
		/// Writes Tag into the serialization info when it can be serialized.
		/// </summary>
		protected void SerializeTag( SerializationInfo info )
		{
			if ( this.ShouldSerializeTag() )
				info.AddValue( "Tag", this.tag );
		}

		/// <summary>
		/// Restores Tag from its serialization entry.
		/// </summary>
		protected void DeserializeTag( SerializationEntry entry )
		{
			this.tag = entry.Value;
		}

		/// <summary>
		/// Releases the object's resources through OnDispose.
		/// </summary>
		public void Dispose()
		{
			this.OnDispose();
		}

		/// <summary>
		/// Called by Dispose.
		/// </summary>
		protected virtual void OnDispose()
		{
		}
	}

	/// <summary>
	/// Implemented by the items of a keyed collection.
	/// </summary>
	public interface IKeyedSubObject
	{
		/// <summary>
		/// The item's key.
		/// </summary>
		string Key { get; }
	}

	/// <summary>
	/// Base of the collections of sub objects.
	/// </summary>
	[Serializable]
	public abstract class SubObjectsCollectionBase : SubObjectBase, ICollection
	{
		private ArrayList list;

		/// <summary>
		/// The list that holds the items.
		/// </summary>
		protected ArrayList List
		{
			get
			{
				if ( null == this.list )
					this.list = new ArrayList( this.InitialCapacity );

				return this.list;
			}
		}

		/// <summary>
		/// The capacity the list starts with.
		/// </summary>
		protected virtual int InitialCapacity
		{
			get { return 10; }
		}

		/// <summary>
		/// The number of items.
		/// </summary>
		public int Count
		{
			get { return this.List.Count; }
		}

		/// <summary>
		/// Returns false: the collection is not synchronized.
		/// </summary>
		public bool IsSynchronized
		{
			get { return false; }
		}

		/// <summary>
		/// The object to lock on.
		/// </summary>
		public object SyncRoot
		{
			get { return this.List.SyncRoot; }
		}

		/// <summary>
		/// Returns whether the collection can be changed.
		/// </summary>
		public virtual bool IsReadOnly
		{
			get { return false; }
		}

		/// <summary>
		/// Returns the items as an array.
		/// </summary>
		public virtual object[] All
		{
			get { return this.List.ToArray(); }
			set
			{
				this.InternalClear();

				if ( null != value )
					this.List.AddRange( value );
			}
		}

		/// <summary>
		/// Copies the items into an array.
		/// </summary>
		public void CopyTo( Array array, int index )
		{
			this.List.CopyTo( array, index );
		}

		/// <summary>
		/// Returns the index of the item, or -1.
		/// </summary>
		public int IndexOf( object value )
		{
			return this.List.IndexOf( value );
		}

		/// <summary>
		/// Returns true when the item is in the collection.
		/// </summary>
		public bool Contains( object value )
		{
			return this.List.Contains( value );
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.List.GetEnumerator();
		}

		/// <summary>
		/// Returns the item at the index.
		/// </summary>
		protected object GetItem( int index )
		{
			return this.List[ index ];
		}

		/// <summary>
		/// Appends an item.
		/// </summary>
		protected int InternalAdd( object value )
		{
			return this.List.Add( value );
		}

		/// <summary>
		/// Inserts an item at the index.
		/// </summary>
		protected void InternalInsert( int index, object value )
		{
			this.List.Insert( index, value );
		}

		/// <summary>
		/// Removes an item.
		/// </summary>
		protected void InternalRemove( object value )
		{
			this.List.Remove( value );
		}

		/// <summary>
		/// Removes the item at the index.
		/// </summary>
		protected void InternalRemove( int index )
		{
			this.List.RemoveAt( index );
		}

		/// <summary>
		/// Removes every item.
		/// </summary>
		protected void InternalClear()
		{
			this.List.Clear();
		}
	}

	/// <summary>
	/// Base of the collections whose items can also be found by key.
	/// </summary>
	[Serializable]
	public abstract class KeyedSubObjectsCollectionBase : SubObjectsCollectionBase
	{
		/// <summary>
		/// Returns the first item with the key, or null.
		/// </summary>
		protected object GetItem( string key )
		{
			foreach ( object item in this.List )
			{
				IKeyedSubObject keyed = item as IKeyedSubObject;

				if ( null != keyed && keyed.Key == key )
					return item;
			}

			return null;
		}
	}

	/// <summary>
	/// Base of the enumerators over the sub object collections.
	/// </summary>
	public class DisposableObjectEnumeratorBase : IEnumerator, IDisposable
	{
		private IEnumerator enumerator;

		/// <summary>
		/// Creates an enumerator over the collection.
		/// </summary>
		protected DisposableObjectEnumeratorBase( IEnumerable collection )
		{
			this.enumerator = collection.GetEnumerator();
		}

		/// <summary>
		/// Moves to the next item.
		/// </summary>
		public bool MoveNext()
		{
			return this.enumerator.MoveNext();
		}

		object IEnumerator.Current
		{
			get { return this.enumerator.Current; }
		}

		/// <summary>
		/// Moves back before the first item.
		/// </summary>
		public void Reset()
		{
			this.enumerator.Reset();
		}

		/// <summary>
		/// Releases the enumerator.
		/// </summary>
		public void Dispose()
		{
			this.enumerator = null;
		}
	}

	/// <summary>
	/// Helpers shared by the disposable objects of the library.
	/// </summary>
	public class DisposableObject
	{
		/// <summary>
		/// Returns true when the type's assembly has the same public key as this library.
		/// </summary>
		public static bool HasSamePublicKey( Type type )
		{
			byte[] mine = typeof( DisposableObject ).Assembly.GetName().GetPublicKey();
			byte[] theirs = type.Assembly.GetName().GetPublicKey();

			if ( null == mine || null == theirs )
				return mine == theirs;

			if ( mine.Length != theirs.Length )
				return false;

			for ( int i = 0; i < mine.Length; i++ )
			{
				if ( mine[i] != theirs[i] )
					return false;
			}

			return true;
		}
	}

	/// <summary>
	/// Describes one product in a licence declaration.
	/// </summary>
	public class UltraProductInfoBase
	{
	}

	/// <summary>
	/// Describes one product in a licence declaration: its name, assembly, code, id and version.
	/// </summary>
	public class UltraProductInfo : UltraProductInfoBase
	{
		private string productName;
		private string assemblyName;
		private string productCode;
		private Guid productId;
		private bool isSuite;
		private int majorVersion;
		private int minorVersion;

		/// <summary>
		/// Creates the description.
		/// </summary>
		public UltraProductInfo( string productName, string assemblyName, string productCode, Guid productId, bool isSuite, int majorVersion, int minorVersion )
		{
			this.productName = productName;
			this.assemblyName = assemblyName;
			this.productCode = productCode;
			this.productId = productId;
			this.isSuite = isSuite;
			this.majorVersion = majorVersion;
			this.minorVersion = minorVersion;
		}

		/// <summary>
		/// Returns the product name and version.
		/// </summary>
		public override string ToString()
		{
			return this.productName + " (" + this.assemblyName + ", " + this.productCode + ", " + this.productId + ", " + this.isSuite + ") " + this.majorVersion + "." + this.minorVersion;
		}
	}

	/// <summary>
	/// Base of the licence declaration attribute that a component carries. It declares only; it
	/// checks nothing.
	/// </summary>
	public abstract class UltraLicenseBaseAttribute : Attribute
	{
		private string componentName;

		/// <summary>
		/// Creates the declaration for the named component.
		/// </summary>
		protected UltraLicenseBaseAttribute( string componentName )
		{
			this.componentName = componentName;
		}

		/// <summary>
		/// The name of the component.
		/// </summary>
		public string ComponentName
		{
			get { return this.componentName; }
		}

		/// <summary>
		/// The products that the component is licensed with.
		/// </summary>
		public abstract UltraProductInfoBase[] GetLicensedWithProducts();
	}
}

namespace Infragistics.Shared.Serialization
{
	/// <summary>
	/// Helpers for the ISerializable implementations of the sub objects.
	/// </summary>
	public class Utils
	{
		/// <summary>
		/// Writes a value under the name.
		/// </summary>
		public static void SerializeProperty( SerializationInfo info, string name, object value )
		{
			info.AddValue( name, value );
		}

		/// <summary>
		/// Reads the entry's value as the type; returns defaultValue when it is not of that type.
		/// </summary>
		public static object DeserializeProperty( SerializationEntry entry, Type type, object defaultValue )
		{
			if ( null != entry.Value && type.IsInstanceOfType( entry.Value ) )
				return entry.Value;

			return defaultValue;
		}

		/// <summary>
		/// The assembly name that lets a deserializer find the type.
		/// </summary>
		public static string GetAssemblyName( Type type )
		{
			return type.Assembly.FullName;
		}
	}
}
