/*
 * Keeps a static list of validators: Init creates each built-in validator once, and each
 * validator's Start adds it through Register. GetValidators and GetValidator both call Init first,
 * so the list is filled on the first lookup.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers.Validation;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers.Validation.MammoValidation;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers
{
    public class ValidationFactory
    {
        private static List<IDWValidator> mValidators = new List<IDWValidator>();
        /// <summary>
        /// Cleared before the validators start, so later Init calls return at once.
        /// </summary>
        private static bool mBlnFirst = true;
        public static void Init() {
            if (mBlnFirst)
            {
                mBlnFirst = false;
                new IdValid().Start();
                new PatientIDAndAssignMustBeUnique().Start();
                var mustbeunique = new MustBeUnique();
                mustbeunique.Start();
                new ResourceIDRoleAndLocationMustBeUnique().Start();
                var findingGridValidator = new FindingGridValidator();
                findingGridValidator.Start();
                new DeliveryDetailsValidator().Start();
                new ReviewStudiesGridValidator().Start();
                new ImportedStudyGridValidator().Start();
                new CoreSchedulerResourceValidation().Start();
                new ValidateLateralityAndModifier().Start();
            }
        }
        public static void Register(IDWValidator validator) {
            mValidators.Add(validator);
        }

        /// <summary>
        /// Returns the class names of the validators that accept the object; for any DataGrid this
        /// includes DeliveryDetailsValidator and ImportedStudyGridValidator.
        /// </summary>
        public static List<string> GetValidators(object obj) {
            Init();
            List<string> lstRet = new List<string>();
            foreach(IDWValidator validator in mValidators){
                if(validator.IsSupported(obj)){
                    lstRet.Add(validator.GetType().Name);
                }
            }
            return lstRet;
        }

        /// <summary>
        /// Takes a name as returned by GetValidators and gives back the first registered validator
        /// whose class name matches, or null.
        /// </summary>
        public static IDWValidator GetValidator(string str) {
            Init();
            foreach(IDWValidator validator in mValidators){
                if(validator.GetType().Name == str){
                    return validator;
                }
            }
            return null;
        }
    }
}
