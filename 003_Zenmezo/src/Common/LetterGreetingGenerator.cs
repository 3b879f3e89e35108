/*
 * Builds the German letter greetings offered for a contact from a title, first name, last name,
 * gender and role. The main method starts with two fixed greetings and adds a first-name greeting.
 * It then infers a missing gender from the role, or from the name through ZenmezoService, and adds
 * formal salutations that depend on which name parts are present. Role-specific extras come next,
 * and the list is sorted before it is returned. The shorter overloads pass empty strings for the
 * missing parts.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using Zenmezo.DataAccess.Entities;

namespace Zenmezo.Common
{
    public static class LetterGreetingGenerator
    {
        /// <summary>
        /// Example: title "Dr.", name "Anna", last name "Berg", Female and an empty role give,
        /// before sorting, Hallo zusammen, Hallo, Hallo Anna, Sehr geehrte Frau Berg, Sehr geehrte
        /// Frau Anna Berg, Sehr geehrte Frau Dr. Berg and Sehr geehrte Frau Dr. Anna Berg.
        /// </summary>
        public static IList<string> GetLetterGreetings(string title, string name, string lastName, Gender? gender, string role)
        {
            var greetings = new List<string> { "Hallo zusammen", "Hallo" };

            if (!string.IsNullOrEmpty(name))
            {
                // The plain first-name greeting is offered only when no role is given.
                if (string.IsNullOrEmpty(role))
                {
                    greetings.Add(Join("Hallo", name));
                }
            }

            var salutation = string.Empty;
            var lastNameSalutation = string.Empty;

            // The inferred gender replaces the argument for the rest of the method. The role is
            // checked first, and the service is asked only if the role matches neither parent, so
            // gender stays null only when the service returns none.
            if (!gender.HasValue)
            {
                if (role == Properties.Resources.LetterGreetingGenerator_Father)
                    gender = Gender.Male;

                if (role == Properties.Resources.LetterGreetingGenerator_Mother)
                    gender = Gender.Female;

                if (!gender.HasValue)
                {
                    gender = ZenmezoService.Instance.GetGenderFromName(name);
                }
            }

            if (gender.HasValue)
            {
                if (gender.Value == Gender.Female)
                {
                    salutation = "Sehr geehrte";
                    lastNameSalutation = "Frau";
                }
                else if (gender.Value == Gender.Male)
                {
                    salutation = "Sehr geehrter";
                    lastNameSalutation = "Herr";
                }
            }

            if (!string.IsNullOrEmpty(lastName))
            {
                // Formal salutations need a female or male gender; without one, nothing is added
                // here even when a last name is given.
                if (!string.IsNullOrWhiteSpace(salutation) && !string.IsNullOrWhiteSpace(lastNameSalutation))
                {
                    greetings.Add(Join(salutation, lastNameSalutation, lastName));

                    if (!string.IsNullOrEmpty(name))
                    {
                        greetings.Add(Join(salutation, lastNameSalutation, name, lastName));
                    }

                    if (!string.IsNullOrEmpty(title))
                    {
                        greetings.Add(Join(salutation, lastNameSalutation, title, lastName));
                        if (!string.IsNullOrEmpty(name))
                        {
                            greetings.Add(Join(salutation, lastNameSalutation, title, name, lastName));
                        }
                    }
                }
            }


            if (!string.IsNullOrEmpty(role))
            {
                // For the mother role with a last name, a combined greeting such as "Sehr geehrter
                // Herr Berg, sehr geehrte Frau Berg" is added. The inner one-argument Join only
                // trims, and ToLower starts the second half in lowercase.
                if (role == Properties.Resources.LetterGreetingGenerator_Mother)
                {
                    if (!string.IsNullOrEmpty(lastName))
                    {
                        var k = Join("Sehr geehrter", "Herr", lastName);
                        var j = "Sehr geehrte Frau Moderatorin, " + "sehr geehrter Herr Moderator";
                        var s = Join(Join("Sehr geehrte".ToLower(), "Frau", lastName));
                        greetings.Add(Join(k + ",", s));
                        greetings.Add(j);
                        greetings.Add(Join("Sehr geehrter", role));
                    }
                }

                // When no gender could be found, both the female and the male form with the last
                // name are offered.
                if (gender == null)
                {
                    if (!string.IsNullOrEmpty(lastName))
                    {
                        var p = "Sehr geehrte";
                        var g = "Sehr geehrter";
                        var frau = "Frau";
                        var herr = "Herr";

                        greetings.Add(Join(p, frau, lastName));
                        greetings.Add(Join(g, herr, lastName));
                    }
                }
            }

            // The default string comparer sorts by culture, and duplicates are kept.
            greetings.Sort();

            return greetings;
        }

        private static string Join(params string[] separatedValues)
        {
            // Joins the parts with single spaces and trims after each step, so empty parts drop
            // out: Join("Hallo", "", "Anna") gives "Hallo Anna".
            return separatedValues.Aggregate("", (c, n) => (c + " " + n).Trim());
        }

        public static IList<string> GetLetterGreetings()
        {
            // With every part empty, the result is Hallo followed by Hallo zusammen, although
            // ZenmezoService is still asked for the gender of an empty name.
            return GetLetterGreetings(string.Empty, string.Empty, string.Empty, null, string.Empty);
        }

        public static ObservableCollection<string> GetLetterGreetings(string name, string lastName, Gender? gender)
        {
            // Wraps the list in an ObservableCollection so the result can be bound.
            return new ObservableCollection<string>(GetLetterGreetings(string.Empty, name, lastName, gender, string.Empty));
        }

        public static ObservableCollection<string> GetLetterGreetings(string name, string lastName, Gender? gender, string role)
        {
            return new ObservableCollection<string>(GetLetterGreetings(string.Empty, name, lastName, gender, role));
        }
    }
}
