/*
 * A success-or-error wrapper. Ok sets IsSuccess and Value, while Fail stores only the message and
 * leaves IsSuccess false and Value at its default.
 */
namespace EvnoLia.Results
{
    public class Result
    {
        public bool IsSuccess { get; protected set; }
        public string Error { get; protected set; }

        public static Result<T> Ok<T>(T value) => new Result<T> { IsSuccess = true, Value = value };
        public static Result<T> Fail<T>(string error) => new Result<T> { Error = error };
    }

    public class Result<T> : Result
    {
        public T Value { get; internal set; }
    }
}
