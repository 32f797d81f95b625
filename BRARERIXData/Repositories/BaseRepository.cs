using Microsoft.Extensions.Logging;
using SqlKata;
using SqlKata.Compilers;
using SqlKata.Execution;
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace BRARERIX.Data.Repositories
{
    public class BaseRepository<T>
    {
        protected readonly string _tableName;
        protected readonly string _idColumnName;
        protected readonly bool _autoIncrementId;
        protected readonly QueryFactory _queryFactory;
        protected readonly IDbConnection _dbConnection;
        protected readonly SqlServerCompiler _sqlServerCompiler;
        protected readonly ILogger<BaseRepository<T>> _logger;

        public BaseRepository(QueryFactory queryFactory, IDbConnection dbConnection, SqlServerCompiler sqlServerCompiler, ILogger<BaseRepository<T>> logger,
            string tableName, bool autoIncrementId)
        {
            this._logger = logger ?? throw new ArgumentNullException(nameof(logger));
            this._queryFactory = queryFactory ?? throw new ArgumentNullException(nameof(queryFactory));
            this._tableName = tableName ?? throw new ArgumentNullException(nameof(tableName));
            this._idColumnName = "id" + tableName;
            this._dbConnection = dbConnection ?? throw new ArgumentNullException(nameof(dbConnection));
            this._autoIncrementId = autoIncrementId;
            _sqlServerCompiler = sqlServerCompiler ?? throw new ArgumentNullException(nameof(sqlServerCompiler));
        }

        /// <summary>
        /// Získá položku podle ID, pokud neexistuje, tak vrací null
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<T> GetAsync(int id)
        {
            var query = _queryFactory.Query(_tableName).Where(_idColumnName, id).Select("*");

            string sql = GetSql(query);
            _logger.LogInformation($"{sql}");

            var dto = (await _queryFactory.GetAsync<T>(query)).FirstOrDefault();
            return dto;
        }

        /// <summary>
        /// Update se vraci pocet zmenenych radku
        /// </summary>
        /// <param name="dto"></param>
        /// <param name="id"></param>
        /// <returns>Returns the number of rows affected by statement</returns>
        public async Task<int> Update(T dto, int id)
        {
            // UPDATE <table> SET COLUMN1 = VAL1, ..., COLNN = VALN WHERE id = @id
            // <table> is _tableName

            var query = _queryFactory.Query(_tableName)
                .Where(_idColumnName, id)
                .AsUpdate(dto);

            string sql = GetSql(query);
            _logger.LogInformation($"{sql}");

            int affectedRows = await _queryFactory.ExecuteAsync(query);
            return affectedRows;
        }

        /// <summary>
        /// Vraci posledni pouzite ID.
        /// </summary>
        /// <param name="transaction">If transaction defined then the query runs in it.</param>
        /// <returns></returns>
        public int GetLastId(IDbTransaction transaction = null)
        {
            // Zjistím poslední ID v tabulce (MAX); zámek drží do konce transakce,
            // aby souběžné vložení nezískalo stejné MAX

            var query = _queryFactory.Query().FromRaw($"{_tableName} WITH (UPDLOCK, HOLDLOCK)")
                .SelectRaw($"MAX({_idColumnName})");

            // Prázdná tabulka vrací NULL, tedy 0
            int lastId = _queryFactory.FirstOrDefault<int?>(query, transaction) ?? 0;

            return lastId;
        }

        public string GetSql(Query query)
        {
            var sql = _sqlServerCompiler.Compile(query);
            return sql.ToString();
        }

        /// <summary>
        /// SoftDelete se provadi nastaveni DTO na akt=80
        /// </summary>
        /// <param name="id"></param>
        /// <returns>Počet upravených záznamů</returns>
        public int SoftDelete(int id)
        {
            Query query = _queryFactory.Query(_tableName)
               .Where(_idColumnName, id)
               .AsUpdate(new { akt = 80 });

            int affectedRows = _queryFactory.Execute(query);
            return affectedRows;
        }

        public int InsertDto(object dto, IDbTransaction externalTransaction = null)
        {
            bool ownTransaction = false;
            var transaction = externalTransaction;

            try
            {
                // Pokud nemám externalTransaction, začnu vlastní
                if (transaction == null)
                {
                    // Otevřít spojení, pokud není
                    if (_dbConnection.State == ConnectionState.Closed)
                    {
                        _dbConnection.Open();
                    }

                    // Začít transakci
                    transaction = _dbConnection.BeginTransaction();
                    ownTransaction = true;
                }

                int primaryKey;

                if (!_autoIncrementId)
                {
                    // Pokud _idColumnName není IDENTITY, 
                    // získám ručně MAX+1 uvnitř transakce
                    // a nastavím ho do DTO

                    primaryKey = GetLastId(transaction) + 1;

                    var type = dto.GetType();
                    var propInfo = type.GetProperty(_idColumnName);
                    if (propInfo != null && propInfo.CanWrite)
                    {
                        propInfo.SetValue(dto, primaryKey, null);
                    }
                    else
                    {
                        throw new InvalidOperationException(
                            $"Property '{_idColumnName}' not found or not writable on DTO type '{type.Name}'.");
                    }

                    // AsInsert(dto) generuje 
                    // "INSERT INTO <table> (col1, col2, ...) VALUES (@col1, @col2, ...)"
                    // - Klíčové id již je v dto

                    var queryInsert = _queryFactory
                        .Query(_tableName)
                        .AsInsert(dto);

                    // SQL query pro debug
                    var sqlInsert = GetSql(queryInsert);
                    _logger.LogInformation("SQL Query: {SqlQuery}", sqlInsert);

                    // Vykonám to v transakci
                    _queryFactory.Execute(queryInsert, transaction);
                }
                else
                {
                    // Pokud je Id "IDENTITY", necháme SQL vygenerovat
                    // a načteme ho přes @@IDENTITY

                    var queryInsert = _queryFactory
                        .Query(_tableName)
                        .AsInsert(dto);

                    // SQL query pro debug
                    var sqlInsert = GetSql(queryInsert);
                    _logger.LogInformation("SQL Query: {SqlQuery}", sqlInsert);

                    // Hodnoty jdou jako parametry, ne vložené do textu SQL
                    var compiledInsert = _sqlServerCompiler.Compile(queryInsert);

                    primaryKey = (int)_queryFactory.Select(compiledInsert.Sql + "; SELECT @@IDENTITY as ID;", compiledInsert.NamedBindings, transaction).FirstOrDefault().ID;
                }

                // Pokud jsem "own transaction", commit
                if (ownTransaction)
                {
                    transaction.Commit();
                }

                return primaryKey;
            }
            catch (Exception)
            {
                // Pokud je tady "own transaction", rollback
                if (ownTransaction)
                {
                    transaction.Rollback();
                }
                throw;
            }
            finally
            {
                if (ownTransaction)
                {
                    transaction.Dispose();
                }
            }
            // Spojení raději NEzavíráme, protože může být v pooling
        }
    }
}
