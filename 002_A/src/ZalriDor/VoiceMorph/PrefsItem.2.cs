/*
 * Holds one named preference as strings: the current value, a default, a type name and an internal
 * flag. Typed constructors format int, bool and double values with the provider from A.AW.MY() and
 * record the CLR type name, so new PrefsItem("Volume", 5) gives Value "5", Default "0" and
 * ValueType "System.Int32". The IntValue, BoolValue and DoubleValue views parse Value back and are
 * marked XmlIgnore, so XML serialization carries only the string properties. ResetToDefault copies
 * Default into Value.
 */
namespace ZalriDor.VoiceMorph
{
	using System.Xml.Serialization;
	using System;

	[Serializable]
	public class PrefsItem
	{
		string _key;
		bool _internal;
		string _value;
		string _default;
		string _type;

		/// <summary>
		/// A public parameterless constructor lets XmlSerializer create instances.
		/// </summary>
		public PrefsItem()
			: this(string.Empty, string.Empty) {}

		public PrefsItem(string key, string value)
		{
			string defaultValue = string.Empty;
			this._key = key;
			this._value = value;
			this._default = defaultValue;
			this._internal = false;
			// The string constructor leaves Default empty, unlike the typed ones, which store the
			// type's zero value.
			this._type = typeof(string).ToString();
		}

		public PrefsItem(PrefKey key, string value)
			: this(key.ToString(), value) {}

		public PrefsItem(string key, int value)
		{
			int defaultValue = 0;
			IFormatProvider provider = A.AW.MY();
			this._key = key;
			this._value = value.ToString(provider);
			this._default = defaultValue.ToString(provider);
			this._internal = false;
			this._type = typeof(int).ToString();
		}

		public PrefsItem(PrefKey key, int value)
			: this(key.ToString(), value) {}

		public PrefsItem(string key, bool value)
		{
			bool defaultValue = false;
			IFormatProvider provider = A.AW.MY();
			this._key = key;
			this._value = value.ToString(provider);
			this._default = defaultValue.ToString(provider);
			this._internal = false;
			this._type = typeof(bool).ToString();
		}

		public PrefsItem(PrefKey key, bool value)
			: this(key.ToString(), value) {}

		public PrefsItem(string key, double value)
		{
			double defaultValue = 0.0;
			IFormatProvider provider = A.AW.MY();
			this._key = key;
			this._value = value.ToString(provider);
			this._default = defaultValue.ToString(provider);
			this._internal = false;
			this._type = typeof(double).ToString();
		}

		public PrefsItem(PrefKey key, double value)
			: this(key.ToString(), value) {}

		public string Key
		{
			get { return this._key; }
			set { this._key = value; }
		}

		public string Value
		{
			get { return this._value; }
			set { this._value = value; }
		}

		[XmlIgnore]
		public int IntValue
		{
			get
			{
				int result;
				// An empty Value gives 0, and a parse failure, including a null Value, is caught
				// and also gives 0.
				if (this._value != string.Empty)
				{
					try
					{
						// Parses with the current culture, while the constructor formats with the
						// A.AW.MY() provider.
						result = int.Parse(this._value);
					}
					catch
					{
						result = 0;
					}
				}
				else
				{
					return 0;
				}
				return result;
			}
			set { this._value = value.ToString(); }
		}

		[XmlIgnore]
		public bool BoolValue
		{
			get
			{
				bool result;
				if (this._value != string.Empty)
				{
					try
					{
						// bool.Parse accepts "True" or "False" in any letter case, and any other
						// text falls back to false.
						result = bool.Parse(this._value);
					}
					catch
					{
						result = false;
					}
				}
				else
				{
					return false;
				}
				return result;
			}
			set { this._value = value.ToString(); }
		}

		[XmlIgnore]
		public double DoubleValue
		{
			get
			{
				IFormatProvider provider = A.AW.MY();
				double result;
				if (this._value != string.Empty)
				{
					try
					{
						// Uses the same provider as the setter and the double constructor, so a
						// written value parses back under that provider.
						result = double.Parse(this._value, provider);
					}
					catch
					{
						result = 0.0;
					}
				}
				else
				{
					return 0.0;
				}
				return result;
			}
			set
			{
				IFormatProvider provider = A.AW.MY();
				this._value = value.ToString(provider);
			}
		}

		public string Default
		{
			get { return this._default; }
			set { this._default = value; }
		}

		public bool Internal
		{
			get { return this._internal; }
			set { this._internal = value; }
		}

		public string ValueType
		{
			get { return this._type; }
			set { this._type = value; }
		}

		public void SetDefault(object defaultValue)
		{ this._default = defaultValue.ToString(); }

		public void ResetToDefault()
		{ this._value = this._default; }
	}
}
