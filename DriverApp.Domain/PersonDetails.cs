/*
 * Holds a person's name, address, contact and insurance data for a view to bind to. Each setter
 * uses RaiseAndSetIfChanged, so bound views are notified only on a real change. Equality is by
 * value: both Equals overloads, the == and != operators and GetHashCode all cover the same
 * nineteen properties. Two separate instances with equal data therefore count as equal in
 * comparisons, dictionaries and sets. Country, country code and coverage start with defaults, so a
 * new instance is not all null.
 */
using System;
using ReactiveUI;

namespace DriverApp.Domain
{
    public class PersonDetails : ReactiveObject, IEquatable<PersonDetails>
    {
        private string _address;
        private string _cellPhone;
        private string _city;
        /// <summary>
        /// A new instance starts with Country "Nederland" and CountryCode "NL". These defaults take
        /// part in equality, so two fresh instances compare equal.
        /// </summary>
        private string _country = "Nederland";
        private string _countryCode = "NL";
        private string _email;
        private string _firstName;
        private string _houseNumber;
        private string _initials;
        private string _insuranceCompanyName;
        private string _insuranceCompanyLabel;
        private string _name;
        private string _phone;
        private string _policyNumber;
        private string _postalCode;
        private string _prefixes;
        private string _salutation;
        /// <summary>
        /// Coverage is nullable but starts as Unknown rather than null, and Equals treats Unknown
        /// and null as different.
        /// </summary>
        private Coverage? _typeOfCoverage = Coverage.Unknown;
        private DateTime? _validTillDate;

        public string Address
        {
            get => _address;
            set => this.RaiseAndSetIfChanged(ref _address, value);
        }

        public string CellPhone
        {
            get => _cellPhone;
            set => this.RaiseAndSetIfChanged(ref _cellPhone, value);
        }

        public string City
        {
            get => _city;
            set => this.RaiseAndSetIfChanged(ref _city, value);
        }

        public string Country
        {
            get => _country;
            set => this.RaiseAndSetIfChanged(ref _country, value);
        }

        public string CountryCode
        {
            get => _countryCode;
            set => this.RaiseAndSetIfChanged(ref _countryCode, value);
        }

        public string Email
        {
            get => _email;
            set => this.RaiseAndSetIfChanged(ref _email, value);
        }

        public string FirstName
        {
            get => _firstName;
            set => this.RaiseAndSetIfChanged(ref _firstName, value);
        }

        public string HouseNumber
        {
            get => _houseNumber;
            set => this.RaiseAndSetIfChanged(ref _houseNumber, value);
        }

        public string Initials
        {
            get => _initials;
            set => this.RaiseAndSetIfChanged(ref _initials, value);
        }

        public string InsuranceCompanyName
        {
            get => _insuranceCompanyName;
            set => this.RaiseAndSetIfChanged(ref _insuranceCompanyName, value);
        }

        public string InsuranceCompanyLabel
        {
            get => _insuranceCompanyLabel;
            set => this.RaiseAndSetIfChanged(ref _insuranceCompanyLabel, value);
        }

        public string Name
        {
            get => _name;
            set => this.RaiseAndSetIfChanged(ref _name, value);
        }

        public string Phone
        {
            get => _phone;
            set => this.RaiseAndSetIfChanged(ref _phone, value);
        }

        public string PolicyNumber
        {
            get => _policyNumber;
            set => this.RaiseAndSetIfChanged(ref _policyNumber, value);
        }

        public string PostalCode
        {
            get => _postalCode;
            set => this.RaiseAndSetIfChanged(ref _postalCode, value);
        }

        public string Prefixes
        {
            get => _prefixes;
            set => this.RaiseAndSetIfChanged(ref _prefixes, value);
        }

        public string Salutation
        {
            get => _salutation;
            set => this.RaiseAndSetIfChanged(ref _salutation, value);
        }

        public Coverage? TypeOfCoverage
        {
            get { return _typeOfCoverage; }
            set { this.RaiseAndSetIfChanged(ref _typeOfCoverage, value); }
        }

        public DateTime? ValidTillDate
        {
            get => _validTillDate;
            set => this.RaiseAndSetIfChanged(ref _validTillDate, value);
        }

        /// <summary>
        /// Null is never equal, and the same reference is always equal. Otherwise each string is
        /// compared with string.Equals, which is ordinal and case-sensitive and treats two nulls as
        /// equal. Coverage and the date are compared by value. Every one of the nineteen properties
        /// must match, so "Main" and "main" in any field make the objects unequal. A property added
        /// to the class must be added here and to GetHashCode as well.
        /// </summary>
        public bool Equals(PersonDetails other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return string.Equals(Name, other.Name) &&
                   string.Equals(FirstName, other.FirstName) &&
                   string.Equals(Address, other.Address) &&
                   string.Equals(HouseNumber, other.HouseNumber) &&
                   string.Equals(PostalCode, other.PostalCode) &&
                   string.Equals(City, other.City) &&
                   string.Equals(Country, other.Country) &&
                   string.Equals(CountryCode, other.CountryCode) &&
                   string.Equals(Email, other.Email) &&
                   string.Equals(Phone, other.Phone) &&
                   string.Equals(CellPhone, other.CellPhone) &&
                   string.Equals(InsuranceCompanyName, other.InsuranceCompanyName) &&
                   string.Equals(PolicyNumber, other.PolicyNumber) &&
                   TypeOfCoverage == other.TypeOfCoverage &&
                   ValidTillDate.Equals(other.ValidTillDate) &&
                   string.Equals(Salutation, other.Salutation) &&
                   string.Equals(Prefixes, other.Prefixes) &&
                   string.Equals(Initials, other.Initials) &&
                   string.Equals(InsuranceCompanyLabel, other.InsuranceCompanyLabel);
        }

        /// <summary>
        /// The exact runtime types must match, so an instance of a derived class never equals a
        /// plain PersonDetails even when every field matches. After that check, the typed overload
        /// does the field comparison.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return obj.GetType() == GetType() && Equals((PersonDetails)obj);
        }

        /// <summary>
        /// The hash starts from Name and, for each further property in the same order as Equals,
        /// multiplies by 397 and XORs in that property's hash. A null string adds 0, and the
        /// nullable coverage and date also hash to 0 when null. The unchecked block lets the
        /// multiplications wrap around on overflow instead of throwing. The hash changes whenever a
        /// compared property is set, so an instance must not be changed while it is a dictionary
        /// key or set member.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = Name != null ? Name.GetHashCode() : 0;
                hashCode = (hashCode * 397) ^ (FirstName != null ? FirstName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Address != null ? Address.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (HouseNumber != null ? HouseNumber.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (PostalCode != null ? PostalCode.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (City != null ? City.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Country != null ? Country.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (CountryCode != null ? CountryCode.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Email != null ? Email.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Phone != null ? Phone.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (CellPhone != null ? CellPhone.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (InsuranceCompanyName != null ? InsuranceCompanyName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (PolicyNumber != null ? PolicyNumber.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ TypeOfCoverage.GetHashCode();
                hashCode = (hashCode * 397) ^ ValidTillDate.GetHashCode();
                hashCode = (hashCode * 397) ^ (Salutation != null ? Salutation.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Prefixes != null ? Prefixes.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Initials != null ? Initials.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (InsuranceCompanyLabel != null ? InsuranceCompanyLabel.GetHashCode() : 0);
                return hashCode;
            }
        }

        /// <summary>
        /// This calls the static object.Equals, so two nulls compare equal and one null does not.
        /// Otherwise the call reaches the Equals(object) override.
        /// </summary>
        public static bool operator ==(PersonDetails left, PersonDetails right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(PersonDetails left, PersonDetails right)
        {
            return !Equals(left, right);
        }
    }
}
