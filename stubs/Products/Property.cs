// Stand-in for other products of the maker (property and asset management): the components that
// reviews point at and the viewers that show them.
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;

namespace Welririx.Property
{
	/// <summary>What an address offers to searches of other products.</summary>
	public interface IAddress : IComponent
	{
		int AddressKey { get; set; }
		Result GetSearchParams(string area, string path, DBOperativeCollection select, DBOperativeCollection where, DBOperativeCollection orderBy, bool withUnit, bool withCity);
		Result AddTablesToSchema(SchemaLoader loader, string area, string path, ref CDBSchema schema);
	}

	/// <summary>An address (table ADDRESS).</summary>
	public class Address : BusinessComponent, IAddress
	{
		static Address()
		{
			new EntityMap(typeof(Address), "Address", "ADDRESS").Key<int>("AddressKey", "ADDRKEY")
				.Field<string>("StreetNumber", "STNO").Field<string>("StreetName", "STNAME").Field<string>("City", "CITY")
				.Field<string>("CompactAddress", "COMPACTADDR");
		}

		public int AddressKey { get { return Get<int>("AddressKey"); } set { Set("AddressKey", value); } }
		public string StreetNumber { get { return Get<string>("StreetNumber"); } set { Set("StreetNumber", value); } }
		public string StreetName { get { return Get<string>("StreetName"); } set { Set("StreetName", value); } }
		public string City { get { return Get<string>("City"); } set { Set("City", value); } }
		/// <summary>The address on one line, as a grid column shows it.</summary>
		public string CompactAddress { get { return Get<string>("CompactAddress"); } set { Set("CompactAddress", value); } }

		/// <summary>Adds the compact address of the address at the path to the selected columns, named by the path.</summary>
		public Result GetSearchParams(string area, string path, DBOperativeCollection select, DBOperativeCollection where, DBOperativeCollection orderBy, bool withUnit, bool withCity)
		{
			select.Add(new IDOperativeByCommonID(area, path + ".CompactAddress") { Alias = path });
			return Result.Success;
		}

		/// <summary>Adds the address table at the path to the schema.</summary>
		public Result AddTablesToSchema(SchemaLoader loader, string area, string path, ref CDBSchema schema)
		{
			return loader.AddToSchemaByCommonID(area, path, ref schema);
		}
	}

	/// <summary>A parcel (table PARCEL).</summary>
	public class Parcel : BusinessComponent
	{
		static Parcel()
		{
			new EntityMap(typeof(Parcel), "Parcel", "PARCEL").Key<int>("ParcelKey", "PARCELKEY").Field<string>("ParcelNumber", "PARCELNO");
		}

		public int ParcelKey { get { return Get<int>("ParcelKey"); } set { Set("ParcelKey", value); } }
		public string ParcelNumber { get { return Get<string>("ParcelNumber"); } set { Set("ParcelNumber", value); } }
	}

	/// <summary>A property (table PROPERTY).</summary>
	public class Property : BusinessComponent
	{
		static Property()
		{
			new EntityMap(typeof(Property), "Property", "PROPERTY").Key<int>("PropertyKey", "PROPERTYKEY").Field<string>("PropertyID", "PROPERTYID");
		}

		public int PropertyKey { get { return Get<int>("PropertyKey"); } set { Set("PropertyKey", value); } }
		public string PropertyID { get { return Get<string>("PropertyID"); } set { Set("PropertyID", value); } }
	}

	/// <summary>Shows the record of another product that it is given, on the platform's record page.</summary>
	public abstract class RecordViewerApplet : ChildVisualApplet
	{
		protected abstract BusinessComponent NewRecord();

		public override Result InitView(object key)
		{
			BusinessComponent record = NewRecord();
			record.PrimaryKey = key;
			record.LoadByKey();
			CompList.Add(record, "Record");
			return OpenWindow("~/Shell.axd", 600, 400);
		}

		public Result InitView(object key, object flag) { return InitView(key); }

		public Result OnClose() { return CloseView(); }
	}

	public class ParcelViewerApplet : RecordViewerApplet { protected override BusinessComponent NewRecord() { return new Parcel(); } }
	public class PropertyViewerApplet : RecordViewerApplet { protected override BusinessComponent NewRecord() { return new Property(); } }
	public class AddressViewerApplet : RecordViewerApplet { protected override BusinessComponent NewRecord() { return new Address(); } }
}

namespace Welririx.AssetManagement
{
	using Welririx.Property;

	/// <summary>An asset (table ASSET).</summary>
	public class Asset : BusinessComponent
	{
		static Asset()
		{
			new EntityMap(typeof(Asset), "Asset", "ASSET").Key<int>("AssetKey", "ASSETKEY").Field<string>("AssetID", "ASSETID");
		}

		public int AssetKey { get { return Get<int>("AssetKey"); } set { Set("AssetKey", value); } }
		public string AssetID { get { return Get<string>("AssetID"); } set { Set("AssetID", value); } }
	}

	public class AssetInfoViewerApplet : RecordViewerApplet { protected override BusinessComponent NewRecord() { return new Asset(); } }
}

namespace Welririx.AssetManagement.Roadway
{
	using Welririx.Property;

	/// <summary>Shows an asset with a stretch of it, from and to feet.</summary>
	public class RoadwayInfoViewerApplet : RecordViewerApplet
	{
		protected override BusinessComponent NewRecord() { return new Asset(); }
		public Result InitView(object key, double fromFeet, double toFeet, bool flag) { return InitView(key); }
	}
}
