/*
 * Wraps an existing PropertyDescriptor so a property grid shows a property name and description
 * read from .NET resources in the current UI culture. Value access, reset, serialization and type
 * queries pass straight through to the wrapped descriptor. DisplayName and Description each find a
 * resource table and a key in the same order: first the property's GlobalizedPropertyAttribute,
 * then a GlobalizedObjectAttribute on the component type, then the type's namespace plus name.
 * Every read builds a new ResourceManager, so nothing is cached between calls.
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Text;

namespace BriveLio
{
	/// <summary>
	/// Allow the localized access the property name and description for a PropertyDescriptor.
	/// </summary>
	public class GlobalizedPropertyDescriptor : PropertyDescriptor
	{
		/// <summary>
		/// Create an instance of the object.
		/// </summary>
        
		/// <param name="basePropertyDescriptor">PropertyDescriptor to wrap</param>
		public GlobalizedPropertyDescriptor(PropertyDescriptor basePropertyDescriptor) : base(basePropertyDescriptor)
		{
			// Every overridden member reads this field, so it must be set before any of them is
			// used.
			this.basePropertyDescriptor = basePropertyDescriptor;
		}

		public override AttributeCollection Attributes
		{
			get
			{
				// This returns the wrapped descriptor's own collection. Any
				// GlobalizedCategoryAttribute in it has its TableName overwritten with the
				// component type's namespace plus name, for example BriveLio.Foo, each time this
				// getter runs.
				AttributeCollection attrs = this.basePropertyDescriptor.Attributes;

				foreach (Attribute attr in attrs)
				{
					if (attr is GlobalizedCategoryAttribute)
					{
						GlobalizedCategoryAttribute gcm = (attr as GlobalizedCategoryAttribute);
						gcm.TableName = this.basePropertyDescriptor.ComponentType.Namespace + "." + this.basePropertyDescriptor.ComponentType.Name;
					}
				}
				return attrs;
			}
		}

		/// <summary>
		/// Calls the base implementation to return the value indicating if you can reset.
		/// </summary>
		/// <param name="component"></param>
		/// <returns></returns>
		public override bool CanResetValue(object component)
		{
			return this.basePropertyDescriptor.CanResetValue(component);
		}

		/// <summary>
		///  Calls the base implementation to return the type of component the descriptor extends.
		/// </summary>
		public override Type ComponentType
		{
			get
			{
				return this.basePropertyDescriptor.ComponentType;
			}
		}

		/// <summary>
		///  Gets the localized name of the property.
		/// </summary>
		public override string DisplayName
		{
			get
			{
				string table = "";
				//get the name from the attribute if it is there.
				string name = "";
				foreach (Attribute attr in this.basePropertyDescriptor.Attributes)
				{
					// Only the exact attribute type matches, so a subclass of
					// GlobalizedPropertyAttribute is ignored; if several match, the last one wins.
					if (attr.GetType().Equals(typeof(GlobalizedPropertyAttribute)))
					{
						name = ((GlobalizedPropertyAttribute)attr).Name;
						table = ((GlobalizedPropertyAttribute)attr).Table;
					}
				}

				if (table.Length == 0)
				{
					// An empty Table on the property attribute falls back to the first
					// GlobalizedObjectAttribute declared directly on the component type, not one
					// inherited from a base class.
					GlobalizedObjectAttribute[] goas = (GlobalizedObjectAttribute[])this.basePropertyDescriptor.ComponentType.GetCustomAttributes(typeof(GlobalizedObjectAttribute), false);
					if (goas.Length > 0)
					{
						table = goas[0].Table;
					}
				}

				if (table.Length == 0)
				{
					table = this.basePropertyDescriptor.ComponentType.Namespace + "." + this.basePropertyDescriptor.ComponentType.Name;
				}

				if (name.Length == 0)
				{
					name = this.basePropertyDescriptor.DisplayName;
				}

				// GetString looks the key up in the current UI culture and falls back through
				// parent cultures. It throws MissingManifestResourceException when no resource set
				// exists for the table at all.
				ResourceManager rm = new ResourceManager(table, this.basePropertyDescriptor.ComponentType.Assembly);

				string localizedName = rm.GetString(name);

				// A missing key yields the unlocalized display name, so a property without a
				// resource entry still shows a readable label.
				this.localizedName = localizedName != null ? localizedName : this.basePropertyDescriptor.DisplayName;

				return this.localizedName;
			}
		}

		/// <summary>
		/// Gets the localized description of the property.
		/// </summary>
		public override string Description
		{
			get
			{
				string table = "";
				//get the description from the attribute if it is there.
				string name = "";
				foreach (Attribute attr in this.basePropertyDescriptor.Attributes)
				{
					if (attr.GetType().Equals(typeof(GlobalizedPropertyAttribute)))
					{
						name = ((GlobalizedPropertyAttribute)attr).Description;
						table = ((GlobalizedPropertyAttribute)attr).Table;
					}
				}

				if (table.Length == 0)
				{
					GlobalizedObjectAttribute[] goas = (GlobalizedObjectAttribute[])this.basePropertyDescriptor.ComponentType.GetCustomAttributes(typeof(GlobalizedObjectAttribute), false);
					if (goas.Length > 0)
					{
						table = goas[0].Table;
					}
				}

				if (table.Length == 0)
				{
					table = this.basePropertyDescriptor.ComponentType.Namespace + "." + this.basePropertyDescriptor.ComponentType.Name;
				}

				if (name.Length == 0)
				{
					// With no key from an attribute, the key is the display name plus Description,
					// so a property displayed as Port is looked up under PortDescription.
					name = this.basePropertyDescriptor.DisplayName + "Description";
				}

				ResourceManager rm = new ResourceManager(table, this.basePropertyDescriptor.ComponentType.Assembly);

				string localizedDescription = rm.GetString(name);

				// A missing key gives an empty description rather than the unlocalized one.
				this.localizedDescription = localizedDescription != null ? localizedDescription : "";

				return this.localizedDescription;
			}
		}

		/// <summary>
		/// Calls base implementation to return the value of the property.
		/// </summary>
        
		/// <param name="component"></param>
		/// <returns></returns>
		public override object GetValue(object component)
		{
			return this.basePropertyDescriptor.GetValue(component);
		}

		/// <summary>
		/// Calls the base implementation to return a value indicating if the property is ready only.
		/// </summary>
		public override bool IsReadOnly
		{
			get
			{
				return this.basePropertyDescriptor.IsReadOnly;
			}
		}

		/// <summary>
		/// Calls the base implementation to return the name of the property.
		/// </summary>
		public override string Name
		{
			get
			{
				return this.basePropertyDescriptor.Name;
			}
		}

		/// <summary>
		/// Calls the base implementation to return the type of the property.
		/// </summary>
		public override Type PropertyType
		{
			get
			{
				return this.basePropertyDescriptor.PropertyType;
			}
		}

		/// <summary>
		/// Calls the base implementation to reset the value of the property.
		/// </summary>
		/// <param name="component"></param>
		public override void ResetValue(object component)
		{
			this.basePropertyDescriptor.ResetValue(component);
		}

		/// <summary>
		/// Calls the base implementation to indicate if the property should be serialized.
		/// </summary>
		/// <param name="component"></param>
		/// <returns></returns>
		public override bool ShouldSerializeValue(object component)
		{
			return this.basePropertyDescriptor.ShouldSerializeValue(component);
		}

		/// <summary>
		/// Calls the base implementation to set the value of the property.
		/// </summary>
		/// <param name="component"></param>
		/// <param name="value"></param>
		public override void SetValue(object component, object value)
		{
			this.basePropertyDescriptor.SetValue(component, value);
		}

		// The PropertyDescriptor being wrapped by this object.
		private PropertyDescriptor basePropertyDescriptor;
		//The localized name of the property.
		private string localizedName = "";
		//The localized description of the property.
		private string localizedDescription = "";
	}
}
