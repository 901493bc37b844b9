/*
 * Declares a postal-code geocode lookup that returns IMaybe, an optional value that is also a
 * sequence and chains through Bind.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DriverApp.Services.Google;

namespace DriverApp.Services
{
    /// <summary>
    /// Inside this namespace, this Converter hides System.Converter, and it returns an IMaybe
    /// rather than a plain value.
    /// </summary>
    public delegate IMaybe<TOutput> Converter<in TInput, out TOutput>(TInput input);

    public delegate IMaybe<TOutput> ElseDelegate2<out TOutput>();

    public delegate TOutput ElseDelegate<out TOutput>();

    public interface IGooglePlaceService
    {
        Task<IMaybe<GeocodeResult>> FindByPostalCode(string postalCode);
    }

    public interface IMaybe<out TResult> : IEnumerable<TResult>
    {
        IMaybe<TB> Bind<TB>(Converter<TResult, TB> f);

        TResult Value();

        bool IsSome();
    }
}
