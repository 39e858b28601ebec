/*
 * Holds one user setting as a string key, value and default, so XML saving only ever sees text.
 * Typed constructors format the value and a zero-like default (0, False, 0.0) through the provider
 * from A.CultureProvider.GetCulture() and record the type name in ValueType. The typed properties parse the stored text
 * back on demand and fall back to those same zero-like values when parsing fails.
 */
namespace ZalriDor.VoiceMorph
{
	[System.Serializable]
	public class PrefsItem
	{
		private string _key = string.Empty;
		private bool _internal = false;
		private string _value = string.Empty;
		private string _default = string.Empty;
		private string _type = typeof(string).ToString();

		public PrefsItem()
			: this(string.Empty, string.Empty)
		{
		}

		/// <summary>
		/// String items keep an empty default, and ValueType becomes "System.String".
		/// </summary>
		public PrefsItem(string key, string value)
		{
			string defaultValue = string.Empty;
			_key = key;
			_value = value;
			_default = defaultValue;
			_internal = false;
			_type = typeof(string).ToString();
		}

		public PrefsItem(PrefKey key, string value)
			: this(key.ToString(), value)
		{
		}

		/// <summary>
		/// For example, value 5 stores Value "5", Default "0" and ValueType "System.Int32".
		/// </summary>
		public PrefsItem(string key, int value)
		{
			int defaultValue = 0;
			System.IFormatProvider provider = A.CultureProvider.GetCulture();
			_key = key;
			_value = value.ToString(provider);
			_default = defaultValue.ToString(provider);
			_internal = false;
			_type = typeof(int).ToString();
		}

		public PrefsItem(PrefKey key, int value)
			: this(key.ToString(), value)
		{
		}

		public PrefsItem(string key, bool value)
		{
			bool defaultValue = false;
			System.IFormatProvider provider = A.CultureProvider.GetCulture();
			_key = key;
			_value = value.ToString(provider);
			_default = defaultValue.ToString(provider);
			_internal = false;
			_type = typeof(bool).ToString();
		}

		public PrefsItem(PrefKey key, bool value)
			: this(key.ToString(), value)
		{
		}

		public PrefsItem(string key, double value)
		{
			double defaultValue = 0.0;
			System.IFormatProvider provider = A.CultureProvider.GetCulture();
			_key = key;
			_value = value.ToString(provider);
			_default = defaultValue.ToString(provider);
			_internal = false;
			_type = typeof(double).ToString();
		}

		public PrefsItem(PrefKey key, double value)
			: this(key.ToString(), value)
		{
		}

		public string Key
		{
			get
			{
				return _key;
			}
			set
			{
				_key = value;
			}
		}

		public string Value
		{
			get
			{
				return _value;
			}
			set
			{
				_value = value;
			}
		}

		/// <summary>
		/// XmlIgnore keeps this typed view out of the saved XML. The getter returns 0 both for
		/// empty text and for text that int.Parse rejects, such as "abc" or "1.5".
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public int IntValue
		{
			get
			{
				int num;
				if (_value != string.Empty)
				{
					try
					{
						num = int.Parse(_value);
					}
					catch (System.Exception)
					{
						num = 0;
					}
				}
				else
				{
					return 0;
				}
				return num;
			}
			set
			{
				_value = value.ToString();
			}
		}

		[System.Xml.Serialization.XmlIgnore]
		public bool BoolValue
		{
			get
			{
				bool result;
				// bool.Parse accepts "True" or "False" in any case, with surrounding spaces
				// allowed. Anything else, such as "1", reads as false.
				if (_value != string.Empty)
				{
					try
					{
						result = bool.Parse(_value);
					}
					catch (System.Exception)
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
			set
			{
				_value = value.ToString();
			}
		}

		[System.Xml.Serialization.XmlIgnore]
		public double DoubleValue
		{
			get
			{
				// Parsing here and formatting in the setter use the same provider as the double
				// constructor, so text written by either reads back the same.
				System.IFormatProvider provider = A.CultureProvider.GetCulture();
				double result;
				if (_value != string.Empty)
				{
					try
					{
						result = double.Parse(_value, provider);
					}
					catch (System.Exception)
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
				System.IFormatProvider provider = A.CultureProvider.GetCulture();
				_value = value.ToString(provider);
			}
		}

		public string Default
		{
			get
			{
				return _default;
			}
			set
			{
				_default = value;
			}
		}

		public bool Internal
		{
			get
			{
				return _internal;
			}
			set
			{
				_internal = value;
			}
		}

		public string ValueType
		{
			get
			{
				return _type;
			}
			set
			{
				_type = value;
			}
		}

		/// <summary>
		/// Stores defaultValue.ToString(), so a null argument throws NullReferenceException.
		/// </summary>
		public void SetDefault(object defaultValue)
		{
			_default = defaultValue.ToString();
		}

		/// <summary>
		/// After this, the typed properties parse the default text, so an empty default reads back
		/// as 0, false or 0.0.
		/// </summary>
		public void ResetToDefault()
		{
			_value = _default;
		}
	}
}
