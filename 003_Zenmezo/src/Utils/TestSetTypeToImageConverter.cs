/*
 * Returns the icon for a test-set type in small or large size. Static initialization creates six
 * BitmapImages once, and Convert returns those same shared instances on every call instead of
 * loading an image per bound item. Values that aren't one of the three listed types get no image.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Zenmezo.Utils
{
    public partial class TestSetTypeToImageConverter : IValueConverter
    {
        /// <summary>
        /// Static readonly fields make every binding through any instance of this converter share
        /// one image object per type and size.
        /// </summary>
        public static readonly BitmapImage SingleSmallImage =
            new BitmapImage(new Uri("pack://application:,,,/Zenmezo;component/Images/Question_16x16.png", UriKind.RelativeOrAbsolute));

        /// <summary>
        /// Pack URIs point to resources compiled into the Zenmezo assembly; a wrong path fails when
        /// the image loads.
        /// </summary>
        public static readonly BitmapImage GroupSmallImage =
            new BitmapImage(new Uri("pack://application:,,,/Zenmezo;component/Images/Items_16x16.png", UriKind.RelativeOrAbsolute));

        public static readonly BitmapImage CourseSmallImage =
            new BitmapImage(new Uri("pack://application:,,,/Zenmezo;component/Images/Lesson_16x16.png", UriKind.RelativeOrAbsolute));

        public static readonly BitmapImage SingleLargeImage =
            new BitmapImage(new Uri("pack://application:,,,/Zenmezo;component/Images/Question_32x32.png", UriKind.RelativeOrAbsolute));

        public static readonly BitmapImage GroupLargeImage =
            new BitmapImage(new Uri("pack://application:,,,/Zenmezo;component/Images/Items_32x32.png", UriKind.RelativeOrAbsolute));

        public static readonly BitmapImage CourseLargeImage =
            new BitmapImage(new Uri("pack://application:,,,/Zenmezo;component/Images/Lesson_32x32.png", UriKind.RelativeOrAbsolute));

        /// <summary>
        /// Gives the image of a TestSetType; the parameter "Large" asks for the 32x32 set.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The string comparison is exact and case-sensitive, so "large", null or a non-string
            // parameter all select the 16x16 images.
            bool large = parameter as string == "Large";
            // Null, or a boxed value that isn't a TestSetType (such as a plain int), becomes null
            // through the as cast and reaches default.
            switch (value as DataAccess.Entities.TestSetType?)
            {
                case DataAccess.Entities.TestSetType.Single: return large ? SingleLargeImage : SingleSmallImage;
                case DataAccess.Entities.TestSetType.Group: return large ? GroupLargeImage : GroupSmallImage;
                case DataAccess.Entities.TestSetType.Course: return large ? CourseLargeImage : CourseSmallImage;
                // Enum values other than the three listed also end here and show no image.
                default: return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting back throws, so bindings through this converter must stay one-way.
            throw new NotImplementedException();
        }
    }
}
