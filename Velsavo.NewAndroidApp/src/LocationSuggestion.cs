/*
 * One location suggestion: its ID, name, type and parent ID, plus the IDs of its city, state,
 * country and postal code.
 */
using System;

namespace Velsavo.NewAndroidApp 
{
	[Serializable]
public class LocationSuggestion
    {
        public long CityLocationID;
        public long CountryLocationID;
        public long LocationID;
        public string LocationName;
        public long ParentLocationID;
        public long PostalCodeLocationID;
        public long StateLocationID;
        public DraroLixLocationType Type;
    }
}
