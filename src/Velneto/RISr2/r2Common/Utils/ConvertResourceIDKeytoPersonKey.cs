using System;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;

namespace Velneto.RISr2.r2Common.Utils
{
    /// <summary>Finds the person a resource id belongs to (the PersonResource lookup).</summary>
    public class ConvertResourceIDKeytoPersonKey
    {
        /// <summary>The person key (a decimal) of the resource id, or DBNull when the resource id is unknown.</summary>
        public object Convert(decimal resourceIdKey)
        {
            PersonResource persons = (PersonResource)RISDataStore.getInstance().getLookupTable(new PersonResource().DataSetName);
            PersonResource.RESOURCE_IDRow row = persons.RESOURCE_ID.FindByRESOURCE_ID_KEY(resourceIdKey);
            return row == null || row.IsPERSON_KEYNull() ? (object)DBNull.Value : row.PERSON_KEY;
        }
    }
}
